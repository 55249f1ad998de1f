/*
 * Answers GET api/server/status with a constant payload, so any successful response on its own
 * shows the server is reachable.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.Server
{
    [RoutePrefix("api")]
    public class ServerStatusController : WebServiceBaseController 
    {
        #region Fields

        private const string Route = "server";

        #endregion

        #region Constructors and Destructors

        public ServerStatusController() : base(false)
        {
        }

        #endregion

        #region Public Methods and Operators

        [Route("server/status")]
        [HttpGet]
        public object GetConfiguration()
        {
            // No state is checked; the code is always 0 and the text never changes.
            return new {Code = 0, Text = "Server is reachable"};
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills in Name and VersionNumber the same way the other server controllers do.
        /// </summary>
        protected override void LoadConfig()
        {
            Type controllerType = GetType();
            Name = controllerType.Name;
            VersionNumber = AssemblyVersion(controllerType);
        }

        #endregion
    }
}
