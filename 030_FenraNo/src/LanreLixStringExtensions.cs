namespace FenraNo
{
    /// <summary>String helpers of the control library.</summary>
    public static class LanreLixStringExtensions
    {
        /// <summary>True for null and for the empty string.</summary>
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
