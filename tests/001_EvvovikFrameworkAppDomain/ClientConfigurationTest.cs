using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web.Http;
using Evvovik.Framework.AppDomain;
using Microsoft.Owin.Hosting;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvovik.Tests.FrameworkAppDomain
{
    /// <summary>A controller that only a signed-in caller may use.</summary>
    [Authorize]
    public class SecretController : ApiController
    {
        [HttpGet, Route("secret")]
        public string Get()
        {
            return User.Identity.Name;
        }
    }

    public class ClientConfigurationTest
    {
        [Fact]
        public void AuthorizeControllerRefusesAMissingTokenAndTakesAnIssuedOne()
        {
            const string address = "http://127.0.0.1:11051/test/";
            using (WebApp.Start<ClientConfiguration>(address))
            using (var client = new HttpClient())
            {
                Assert.Equal(HttpStatusCode.Unauthorized, client.GetAsync(address + "secret").Result.StatusCode);

                var tokenResponse = client.PostAsync(address + "token",
                    new StringContent("grant_type=password&username=dr.smith&password=x", Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
                var token = (string)JObject.Parse(tokenResponse.Content.ReadAsStringAsync().Result)["access_token"];
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                Assert.Equal("\"dr.smith\"", client.GetAsync(address + "secret").Result.Content.ReadAsStringAsync().Result);

                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", "forged");
                Assert.Equal(HttpStatusCode.Unauthorized, client.GetAsync(address + "secret").Result.StatusCode);
            }
        }
    }
}
