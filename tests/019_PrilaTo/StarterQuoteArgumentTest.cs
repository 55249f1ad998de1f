using System.Reflection;
using Xunit;

namespace Evvovik.Tests.PrilaTo
{
    // The arguments handed to the main program go through Starter.QuoteArgument (private; Starter
    // itself needs WPF only in its other methods).
    public class StarterQuoteArgumentTest
    {
        private static string Quote(string arg)
        {
            MethodInfo quote = Assembly.Load("PrilaTo").GetType("PrilaTo.Starter")
                .GetMethod("QuoteArgument", BindingFlags.Static | BindingFlags.NonPublic);
            return (string)quote.Invoke(null, new object[] { arg });
        }

        [Fact]
        public void QuoteArgument_KeepsSpacesQuotesAndTrailingBackslashes()
        {
            Assert.Equal("\"with space\"", Quote("with space"));
            Assert.Equal("\"a\\\"b\"", Quote("a\"b"));
            Assert.Equal("\"a\\\\\\\"b\"", Quote("a\\\"b"));
            Assert.Equal("\"C:\\dir x\\sub\\\\\"", Quote("C:\\dir x\\sub\\"));
            Assert.Equal("\"\"", Quote(""));
        }
    }
}
