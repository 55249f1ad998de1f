using System;
using System.IO;
using System.Security.Cryptography;

namespace Evvovik.PortalClient.DataService.Helper
{
    /// <summary>
    /// Provides methods comparing a checksum against one that is computed for a local file
    /// </summary>
    public static class Md5HashHelper
    {
        /// <summary>
        /// Compares the given checksum against one computed for the file identified by the local file name
        /// </summary>
        /// <param name="localFileName">Local file name</param>
        /// <param name="checksumToCompare">Checksun to compare it against</param>
        /// <returns>True if checksums are equal, false otherwise</returns>
        public static bool CompareChecksum(string localFileName, string checksumToCompare)
        {
            var result = false;
            // The computed hash is lowercase hex with a dash between bytes. For example, bytes
            // 0x0A and 0xFF give "0a-ff".
            var checksum = GetMd5Hash(localFileName);

            // Only the expected checksum is lowercased. It must already use the same
            // dash-separated form, and a null value throws here.
            if (checksumToCompare.ToLower().Equals(checksum))
                result = true;

            return result;
        }

        /// <summary>
        /// Computes an MD5 hash of the specified local file
        /// </summary>
        /// <param name="localFileName">Local file name</param>
        /// <returns>Requested hash</returns>
        public static string GetMd5Hash(string localFileName)
        {
            var result = string.Empty;

            // A missing file returns an empty string instead of throwing.
            if (File.Exists(localFileName))
            {
                // read all file bytes into memory - this might result in a problem 
                // when using this class for bigger files...
                var fileBytes = File.ReadAllBytes(localFileName);

                // The whole file is read into memory first, so memory use grows with file size.
                using (var md5 = new MD5CryptoServiceProvider())
                {
                    result = BitConverter.ToString(md5.ComputeHash(fileBytes)).ToLower();
                }
            }

            return result;
        }

        /// <summary>
        /// Byte-array overload. Null or empty data returns an empty string rather than the hash of
        /// zero bytes.
        /// </summary>
        public static string GetMd5Hash(byte[] data)
        {
            var result = string.Empty;

            if (data is not null && data.Length > 0)
            {
                using var md5 = new MD5CryptoServiceProvider();
                result = BitConverter.ToString(md5.ComputeHash(data)).ToLower();
            }

            return result;
        }
    }
}
