/*
 * Fetches the launcher image from a client machine for the caller. The clientIp query value is
 * checked and turned into an absolute http address on the launcher image path. That address is
 * fetched, and its response goes back to the caller unchanged. Input that fails the check gets 400
 * Bad Request, and no outgoing request is made.
 */
using Evvovik.Framework.Plugin;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;

namespace Evvovik.Plugin.Clients
{
    [RoutePrefix("api")]
    public class ClientImageController : WebServiceBaseController
    {
        const string Route = "clients";
        // The launcher serves its image under its hosting address (005 MainForm: "evvovik.gc/launcher").
        const string ImagePath = "/evvovik.gc/launcher/image";

        public ClientImageController() : base(false) { }

        protected override void LoadConfig()
        {
            var t = GetType();
            Name = t.Name;
            VersionNumber = AssemblyVersion(t);
        }

        /// <summary>
        /// Served at api/clients/image, which joins the route prefix with Route.
        /// </summary>
        [Route(Route + "/image"), HttpGet]
        public async Task<HttpResponseMessage> GetImageFrom(string clientIp)
        {
            HttpResponseMessage response = await LoadImageFrom(clientIp);
            return response;
        }

        private static async Task<HttpResponseMessage> LoadImageFrom(string clientIp)
        {
            Uri imageUri;
            if (!TryBuildImageUri(clientIp, out imageUri))
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }

            HttpClient client = new HttpClient();
            var response = await client.GetAsync(imageUri);
            return response;
        }

        private static bool TryBuildImageUri(string clientIp, out Uri imageUri)
        {
            imageUri = null;
            if (string.IsNullOrWhiteSpace(clientIp) || clientIp.IndexOfAny(new[] { '/', '\\', '?', '#', '@' }) >= 0)
            {
                return false;
            }

            Uri candidate;
            // Parsing the address and comparing its parts catches any input that still changes the
            // path, query or user info.
            if (!Uri.TryCreate("http://" + clientIp + ImagePath, UriKind.Absolute, out candidate)
                || candidate.AbsolutePath != ImagePath
                || candidate.Query.Length != 0
                || candidate.UserInfo.Length != 0)
            {
                return false;
            }

            imageUri = candidate;
            return true;
        }
    }
}
