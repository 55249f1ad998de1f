/*
 * Carries only a SetOnlineStateResultCode status, preset to unknown, and prints it as "Status =
 * value | ".
 */
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class SetOnlineStateResult
    {
        public SetOnlineStateResultCode Status { get; set; }

        #region constructor

        /// <summary>
        /// Unlike most results in this namespace, no session Guid is kept.
        /// </summary>
        public SetOnlineStateResult() 
        {
            this.Status = SetOnlineStateResultCode.unknown;
        }

        public override string ToString()
        {
            return string.Format("Status = {0} | "
                                , this.Status);
        }

        #endregion
    }
}
