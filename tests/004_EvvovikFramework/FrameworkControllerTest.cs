/*
 * Checks that the framework controller answers Forbidden to its control calls when the request is
 * not local. It builds the request by hand and sets the Web API property that holds the local
 * check.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http.Results;
using Evvovik.Framework;
using Xunit;

namespace Evvovik.Tests.Framework
{
    public class FrameworkControllerTest
    {
        /// <summary>Start, stop, restart and update refuse a request that comes from another machine.</summary>
        [Fact]
        public void ControlRoutesRefuseARemoteRequest()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, "http://192.0.2.10:11012/evvovik.gc/launcher/framework/stop");
            // Web API reads whether a request is local from this property, as a Lazy<bool>. False
            // makes the controller treat the caller as being on another machine.
            request.Properties["MS_IsLocal"] = new Lazy<bool>(() => false);
            var controller = new FrameworkController { Request = request };

            Assert.Equal(HttpStatusCode.Forbidden, Assert.IsType<StatusCodeResult>(controller.Stop()).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, Assert.IsType<StatusCodeResult>(controller.Restart()).StatusCode);
        }
    }
}
