/*
 * Carries a GetTranslationListResultCode status, a session Guid and a TranslationList, which is
 * null after construction, and prints all three as one pipe-separated line.
 */
using System;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    public class GetTranslationListResult
    {
        public GetTranslationListResultCode Status { get; set; }

        public Guid SessionId { get; set; }

        public TranslationList TranslationList { get; set; }

        #region constructor

        public GetTranslationListResult()
        {
            this.Status = GetTranslationListResultCode.unknown;
            this.SessionId = Guid.Empty;
            this.TranslationList = null;
        }

        public override string ToString()
        {
            // The translation list shows through its own ToString; while null it prints as empty
            // text, e.g. "TranslationList =  | ".
            return string.Format("Status = {0} | SessionId = {1} | TranslationList = {2} | "
                                , this.Status
                                , this.SessionId
                                , this.TranslationList);
        }

        #endregion
    }
}
