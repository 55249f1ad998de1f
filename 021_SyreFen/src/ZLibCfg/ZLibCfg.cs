// ZLibCfg: reads a value from a product cfg file (ConfigAndGroupParameters.cfg), written from its
// callers. The file holds "Key=Value" lines, either plain or zlib-compressed.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace ZLibCfg
{
    public static class ZLibCfg
    {
        /// <summary>Text of the cfg file; a zlib stream (header byte 0x78) is inflated first.</summary>
        public static string ReadCfgText(string cfgfile)
        {
            byte[] data = File.ReadAllBytes(cfgfile);
            if (data.Length > 2 && data[0] == 0x78)
            {
                using (var input = new MemoryStream(data, 2, data.Length - 2))
                using (var inflate = new DeflateStream(input, CompressionMode.Decompress))
                using (var reader = new StreamReader(inflate, Encoding.UTF8))
                    return reader.ReadToEnd();
            }
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>Value of the first "key=value" line with that key (any case); empty when absent.</summary>
        public static string GetCfgValue(string cfgfile, string key)
        {
            foreach (var rawline in ReadCfgText(cfgfile).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = rawline.IndexOf('=');
                if (eq <= 0)
                    continue;
                if (string.Equals(rawline.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return rawline.Substring(eq + 1).Trim().Trim('"');
            }
            return string.Empty;
        }
    }
}
