/*
 * Asks the running launcher's plugin domain for "image" and expects the program folder's Image.jpg
 * back unchanged, byte for byte, as image/jpg.
 */
using System.IO;
using System.Net;
using Evvovik.Tests.Launcher;
using Xunit;

namespace Evvovik.Tests.Image
{
    [Collection("Launcher")]
    public class ImageControllerTest
    {
        private readonly LauncherFixture _launcher;

        public ImageControllerTest(LauncherFixture launcher)
        {
            _launcher = launcher;
            // Waiting here keeps the first request from racing the plugins' start.
            Evvovik.Tests.CerecService.PluginDomain.WaitUntilServing(launcher);
        }

        [Fact]
        public void ImageServesImageJpgOfTheProgramFolder()
        {
            var response = _launcher.Client.GetAsync(LauncherFixture.AppDomainAddress + "image").Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("image/jpg", response.Content.Headers.ContentType.MediaType);
            Assert.Equal(File.ReadAllBytes(Path.Combine(_launcher.Folder, "Image.jpg")), response.Content.ReadAsByteArrayAsync().Result);
        }
    }
}
