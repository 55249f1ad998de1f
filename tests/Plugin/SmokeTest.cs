using Evvovik.Framework.Plugin;
using Xunit;
namespace Evvovik.Tests.Plugin
{
    public class SmokeTest
    {
        /// <summary>
        /// The decimal text "5" gives the int 5.
        /// </summary>
        [Fact] public void IntValue() { Assert.Equal(5, WebApiHelper.GetIntValue("5")); }
    }
}
