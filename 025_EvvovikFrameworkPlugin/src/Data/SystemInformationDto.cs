/*
 * A single name/value pair of system information, both held as plain strings.
 */
namespace Evvovik.Framework.Plugin.Data
{
    public class SystemInformationDto
    {
        #region Properties

        public string Name { get; set; }

        public string Value { get; set; }

        #endregion
    }
}
