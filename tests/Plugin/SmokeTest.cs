/*
 * Quick checks of the plugin WebApiHelper's integer parsing and of reading a LinkDto whose group
 * holds an empty entry.
 */
using Evvovik.Framework.Plugin;
using Xunit;
namespace Evvovik.Tests.Plugin
{
    public class SmokeTest
    {
        [Fact] public void IntValue() { Assert.Equal(5, WebApiHelper.GetIntValue("5")); }
        [Fact] public void EmptyLinkGroupIsReadAsEmptyGroup()
        {
            var dto = Newtonsoft.Json.JsonConvert.DeserializeObject<Evvovik.Framework.Plugin.Data.LinkDto>("{\"self\":{\"href\":\"x\"},\"group\":[{}]}");
            Assert.Equal("x", dto.Items[0].Href);
            // The empty object in the group comes back with an empty Items list rather than null.
            Assert.Empty(dto.Items[1].Items);
        }
    }
}
