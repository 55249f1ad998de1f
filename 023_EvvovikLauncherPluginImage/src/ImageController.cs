/*
 * Serves a JPEG file from the application's base directory to anonymous HTTP GET requests on the
 * "image" route. GetImage asks LoadImageAsFileStream for an open read stream, answers 404 when
 * that yields null, and otherwise streams the file as the response body.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using Evvovik.Framework.Plugin;

namespace Evvovik.Launcher.Plugin.Image
{
    /// <summary>
    /// An ASP.NET Web API Controller that serves the image file of this
    /// web service.
    /// </summary>
    [AllowAnonymous]
    public class ImageController : WebServiceBaseController
    {
        private const string Route = "image";
        private const string ImageName = "Image.jpg";

        public ImageController() : base(false)
        {
        }

        /// <see cref="WebServiceBaseController.LoadConfig"/>
        protected override void LoadConfig()
        {
            // GetType returns the runtime type, so a subclass reports its own name and assembly
            // version.
            var controllerType = GetType();
            Name = controllerType.Name;
            VersionNumber = AssemblyVersion(controllerType);
        }

        /// <summary>
        /// Returns the image file, or Not Found if it cannot be loaded.
        /// </summary>
        [Route(Route)]
        [HttpGet]
        public HttpResponseMessage GetImage()
        {
            Stream imageAsStream = LoadImageAsFileStream();
            if (imageAsStream == null)
            {
                return new HttpResponseMessage(HttpStatusCode.NotFound);
            }

            // StreamContent takes over the open stream, and disposing the response later closes
            // the file.
            var imageData = new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StreamContent(imageAsStream)
            };
            imageData.Content.Headers.ContentType = new MediaTypeHeaderValue("image/jpg");
            return imageData;
        }

        private Stream LoadImageAsFileStream()
        {
            var file = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, ImageName);
            // A file removed between this check and the open below still ends in the catch.
            if (!File.Exists(file))
            {
                return null;
            }

            try
            {
#pragma warning disable AC0002 // Recommend using "using" statements.
                // FileShare.Read lets concurrent requests read the same file at once.
                return new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
#pragma warning restore
            }
            catch
            {
                // Any open failure, such as denied access, becomes null and therefore a 404.
                return null;
            }
        }
    }
}
