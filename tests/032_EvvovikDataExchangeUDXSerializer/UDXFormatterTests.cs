/*
 * Exercises UDXFormatter end to end. A dental case, jaw meshes and margin-line streams are handed
 * over as one tuple, CollectRequiredData is called once per wanted item on the same formatter, and
 * SerializeData then writes a zip. The tests unpack that zip, check the mesh text and the progress
 * values, and query the UDX XML for patient, restoration, material and per-tooth scan data. The
 * item calls come before serialization, and the test expects the output to hold only the items
 * asked for: the upper jaw is in the data but is never collected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Evvovik.DataExchange.Api.Blobs;
using Evvovik.DataExchange.Api.Interfaces;
using Evvovik.DataExchange.Api.Model;
using Evvovik.DataExchange.Api.Schemas.Dxd;
using Evvovik.DataExchange.Common.Types;
using Evvovik.DataExchange.UDXSerializer;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Evvovik.Tests.UdxExport
{
    public class UDXFormatterTests
    {
        /// <summary>
        /// Keeps every percentage reported to it, in call order, so a test can compare the whole
        /// sequence across the collect and serialize calls.
        /// </summary>
        private class RecordedProgress : IProgress
        {
            public readonly List<int> Values = new List<int>();
            public void Increase(int percent) { Values.Add(percent); }
        }

        /// <summary>
        /// XML namespace of the UDX document's elements. Every element lookup below is qualified
        /// with it, or Element and Descendants would find nothing.
        /// </summary>
        private static readonly XNamespace Udx = "http://www.oxdig.org/2013/UdxSchema/2.0";

        /// <summary>
        /// Builds a one-triangle mesh at height z with one colour per vertex. The second vertex, at
        /// x 400, is the one whose output row the first test checks.
        /// </summary>
        private static DxdMesh Triangle(float z)
        {
            return new DxdMesh
            {
                Vertices = new[] { new Point3F(0, 0, z), new Point3F(400, 0, z), new Point3F(0, 400, z) },
                Triangles = new[] { 0, 1, 2 },
                Colors = new uint[] { 0xFF0000, 0x00FF00, 0x0000FF }
            };
        }

        /// <summary>
        /// Wraps a simple crown on FDI tooth fdi, with a fixed material, in the list element that
        /// the case's restoration array holds. The margin is empty unless given.
        /// </summary>
        private static LRestorationsType Crown(string id, int fdi, params MarginType[] margin)
        {
            return new LRestorationsType { Item = new SimpleRestorationType { Id = id, toothRef = fdi, PreparationType = "Crown", Material = new MaterialType { MaterialTypeName = "Zirconium Oxide" }, Margin = margin } };
        }

        /// <summary>
        /// Reference of child type pointing at a restoration id; the bridge uses these to list its
        /// members.
        /// </summary>
        private static RefElementType Child(string id)
        {
            return new DocRefElementType { referenceType = RefElementTypeReferenceType.Child, Item = new object[] { "case", id } };
        }

        [Fact]
        public void SerializesABridgeOnTwoTeethIntoMeshesAndUdxXml()
        {
            var caseId = Guid.NewGuid();
            var dentalCase = new DxdModel
            {
                Ref = new DentalCaseType
                {
                    Patient = new PatientType { FirstName = "Ann", LastName = "Lee", PatientID = "P-7", DateOfBirth = new DateType { year = 1980, month = 5, day = 17 } },
                    Dentist = new DentistType { Name = "Dr. Roe" },
                    Restorations = new[]
                    {
                        Crown("t35", 35),
                        Crown("t36", 36, new MarginType { payloadRef = 3, toothRef = 36 }),
                        new LRestorationsType { Item = new ComplexRestorationType { Id = "b1", type = "Parent", PreparationType = "Bridge", RefElements = new[] { Child("t35"), Child("t36") } } }
                    }
                },
                Lines = new[] { new LinePayloadType { FileName = "margin36.dot", payloadID = 3 } }
            };
            // Both jaws are supplied, but only LowerJaw is collected below, so the test expects no
            // upper mesh in the zip.
            var models = new Dictionary<string, object> { { "LowerJaw", Triangle(0) }, { "UpperJaw", Triangle(800) } };
            // The key matches the FileName of the line payload with payloadID 3. Tooth 36's margin
            // refers to that payload, which is how the margin finds its points.
            var lines = new Dictionary<string, object> { { "margin36.dot", new DotStream { SplineVertexes = new[] { new Point3F(40, 80, 120), new Point3F(80, 80, 120) } } } };
            var data = Tuple.Create(dentalCase, models, lines);
            var progress = new RecordedProgress();
            var formatter = new UDXFormatter();
            // The same caseId is used in each call and in SerializeData, so the three collected
            // items end up in one export.
            formatter.CollectRequiredData(caseId, CadCamFormatItem.Metadata, data, progress);
            formatter.CollectRequiredData(caseId, CadCamFormatItem.LowerJaw, data, progress);
            formatter.CollectRequiredData(caseId, CadCamFormatItem.MarginLine, data, progress);

            var output = new MemoryStream();
            formatter.SerializeData(output, caseId, progress);

            var entries = new Dictionary<string, byte[]>();
            // Reads the zip back from a copy of the written bytes. Each entry's content is copied
            // out while it is the current entry.
            using (var zip = new ZipInputStream(new MemoryStream(output.ToArray())))
            {
                ZipEntry entry;
                while ((entry = zip.GetNextEntry()) != null)
                {
                    var content = new MemoryStream();
                    zip.CopyTo(content);
                    entries[entry.Name] = content.ToArray();
                }
            }
            // Four reports come over three collect calls and one serialize call, and the test pins
            // their exact values and order.
            Assert.Equal(new[] { 10, 40, 80, 90 }, progress.Values);
            // The lower jaw mesh, the UDX file and one more entry; no upper jaw file.
            Assert.Equal(3, entries.Count);
            string lowerName = entries.Keys.Single(n => n.EndsWith("_00001_01-lowerjaw.ply"));
            Assert.Contains("element vertex 3", System.Text.Encoding.UTF8.GetString(entries[lowerName]));
            // Row of the second vertex: x 400 comes out as 10, a factor of 40, followed by the
            // colour components the test expects for it.
            Assert.Contains("10 0 0 0 255 0", System.Text.Encoding.UTF8.GetString(entries[lowerName]));

            var udx = XDocument.Load(new MemoryStream(entries[entries.Keys.Single(n => n.EndsWith(".UDX"))])).Root;
            // The GUID passed to every call is written in "D" form, with hyphens.
            Assert.Equal(caseId.ToString("D"), (string)udx.Attribute("UDXGUID"));
            var catalogs = udx.Element(Udx + "Catalogs");
            Assert.Equal("Lee", (string)catalogs.Descendants(Udx + "Patient").Single().Attribute("LastName"));
            // The file name listed in the catalog must match the zip entry name exactly.
            Assert.Equal(new[] { lowerName }, catalogs.Descendants(Udx + "UdxFile").Select(f => (string)f.Attribute("Name")).Where(n => n.Contains("lower")));

            // FDI 35 and 36 are universal 20 and 19; the bridge keeps the order of its children.
            var restoration = catalogs.Descendants(Udx + "Restoration").Single();
            Assert.Equal("BRIDGE", (string)restoration.Attribute("RestorationType"));
            Assert.Equal(new[] { "20", "19" }, restoration.Elements(Udx + "Tooth").Select(t => (string)t.Attribute("Number")));
            Assert.All(restoration.Descendants(Udx + "Component"), c => Assert.Equal("CROWN", (string)c.Attribute("ComponentType")));
            Assert.Equal("Zirconium Oxide", (string)catalogs.Descendants(Udx + "Material").Single().Attribute("Class"));

            // The lower scan lists both teeth; tooth 19 carries the margin line in millimetres.
            var scanTeeth = catalogs.Element(Udx + "CadDataCatalog").Descendants(Udx + "Tooth").ToList();
            // Unlike the bridge, the scan catalog lists teeth in ascending universal number, so
            // tooth 19 (FDI 36) comes first.
            Assert.Equal(new[] { "19", "20" }, scanTeeth.Select(t => (string)t.Attribute("Number")));
            var margin = scanTeeth[0].Elements(Udx + "MarginLine").Elements(Udx + "MarginPoint").ToList();
            // Spline points at x 40 and 80 come out as 1 and 2, the same factor of 40 as the mesh.
            Assert.Equal(new[] { "1", "2" }, margin.Select(p => (string)p.Attribute("x")));
            // SeqId counts the points from zero in stream order.
            Assert.Equal(new[] { "0", "1" }, margin.Select(p => (string)p.Attribute("SeqId")));
            // Tooth 20 (FDI 35) was given no margin, so it has no MarginLine element at all.
            Assert.Empty(scanTeeth[1].Elements(Udx + "MarginLine"));
        }

        /// <summary>
        /// Checks the upper edge of the FDI-to-universal mapping with a single crown. MarginLine is
        /// collected even though the lines dictionary is empty.
        /// </summary>
        [Fact]
        public void ExportsACrownOnTheLastLowerMolar()
        {
            // FDI 48 is universal 32, the last tooth number.
            var caseId = Guid.NewGuid();
            var dentalCase = new DxdModel { Ref = new DentalCaseType { Patient = new PatientType { LastName = "Lee" }, Restorations = new[] { Crown("t48", 48) } } };
            var data = Tuple.Create(dentalCase, new Dictionary<string, object> { { "LowerJaw", Triangle(0) } }, new Dictionary<string, object>());
            var formatter = new UDXFormatter();
            formatter.CollectRequiredData(caseId, CadCamFormatItem.Metadata, data, new RecordedProgress());
            formatter.CollectRequiredData(caseId, CadCamFormatItem.LowerJaw, data, new RecordedProgress());
            formatter.CollectRequiredData(caseId, CadCamFormatItem.MarginLine, data, new RecordedProgress());
            var output = new MemoryStream();
            formatter.SerializeData(output, caseId, new RecordedProgress());

            XElement udx = null;
            using (var zip = new ZipInputStream(new MemoryStream(output.ToArray())))
            {
                ZipEntry entry;
                while ((entry = zip.GetNextEntry()) != null)
                {
                    // XDocument.Load reads the current entry directly from the zip stream.
                    if (entry.Name.EndsWith(".UDX")) udx = XDocument.Load(zip).Root;
                }
            }
            var scanTeeth = udx.Element(Udx + "Catalogs").Element(Udx + "CadDataCatalog").Descendants(Udx + "Tooth");
            // Exactly one scan tooth, numbered 32.
            Assert.Equal(new[] { "32" }, scanTeeth.Select(t => (string)t.Attribute("Number")));
        }
    }
}
