/*
 * Extension helpers that turn an array or any sequence into text: each element is converted with
 * ToString, and the results are joined with a separator that defaults to ", ".
 */
using System.Linq;

namespace Evvovik.PortalClient.Domain.Helper
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// Returns null, not an empty array, when given null; otherwise it returns one string per
        /// element, in the same order.
        /// </summary>
        public static string[] ToStringArray<T>(this T[] originalArray)
        {
            if (originalArray != null)
            {
                return originalArray.Select(f=>f.ToString()).ToArray();
            }
            return null;
        }

        /// <summary>
        /// A null array yields an empty string rather than null, so the result can go straight into
        /// log text; for example, {1, 2, 3} gives "1, 2, 3".
        /// </summary>
        public static string ToSeparatedString<T>(this T[] originalArray, string separator = ", ")
        {
            if (originalArray != null)
            {
                string[] ar = originalArray.ToStringArray();

                if (ar != null)
                {
                    return string.Join(separator, ar);

                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The same for lists and other sequences, which 041's repositories log this way.
        /// </summary>
        public static string ToSeparatedString<T>(this System.Collections.Generic.IEnumerable<T> sequence, string separator = ", ")
        {
            // Copies the sequence into an array so that it uses the array overload's conversion
            // and joining; arrays themselves bind to that overload directly.
            return sequence == null ? string.Empty : System.Linq.Enumerable.ToArray(sequence).ToSeparatedString(separator);
        }
    }
}
