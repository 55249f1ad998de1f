/*
 * Writes Settings objects to a random temporary file with XmlHelper and reads them back, then
 * checks that loading a missing file or XML of another type throws. Each file is deleted in a
 * finally block.
 */
using System.Collections.Generic;
using System.IO;
using Evvovik.Toolbox.Xml;
using Xunit;

namespace Evvovik.Tests.ToolboxXml
{
    public class XmlHelperTest
    {
        /// <summary>
        /// Public, with settable properties, so XmlHelper can write every value and fill a new
        /// instance when loading.
        /// </summary>
        public class Settings
        {
            public string Name { get; set; }
            public int Port { get; set; }
            public List<string> Hosts { get; set; }
        }

        [Fact]
        public void SaveXml_ThenLoadXml_GivesTheObjectBack_AndOverwritesTheFile()
        {
            var file = new FileInfo(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml"));
            try
            {
                XmlHelper.SaveXml(new Settings { Name = "first", Port = 1, Hosts = new List<string> { "a" } }, file);
                // The second save is checked alone on loading, so a save replaces the file instead
                // of adding to it.
                XmlHelper.SaveXml(new Settings { Name = "launcher", Port = 11009, Hosts = new List<string> { "localhost", "127.0.0.1" } }, file);

                var loaded = XmlHelper.LoadXml<Settings>(file);

                Assert.Equal("launcher", loaded.Name);
                Assert.Equal(11009, loaded.Port);
                Assert.Equal(new[] { "localhost", "127.0.0.1" }, loaded.Hosts);
            }
            finally
            {
                // FileInfo.Delete raises nothing when the file does not exist.
                file.Delete();
            }
        }

        [Fact]
        public void LoadXml_Throws_ForAMissingFile_AndForXmlOfAnotherType()
        {
            var missing = new FileInfo(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml"));
            // This file is never created, so loading throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => XmlHelper.LoadXml<Settings>(missing));

            var other = new FileInfo(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml"));
            try
            {
                File.WriteAllText(other.FullName, "<Other><Name>x</Name></Other>");
                // The root element Other does not match Settings, so loading throws
                // InvalidOperationException.
                Assert.Throws<System.InvalidOperationException>(() => XmlHelper.LoadXml<Settings>(other));
            }
            finally
            {
                other.Delete();
            }
        }
    }
}
