// The host's case model and the formatter base class, written from UDXFormatter's calls: DxdModel
// (the case document and its payloads), the odontogram that sorts the restorations by tooth, the
// tooth-number conversion, and FormatterBase with the PLY and zip writers the formatters share.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Evvovik.DataExchange.Api.Blobs;
using Evvovik.DataExchange.Api.Exceptions;
using Evvovik.DataExchange.Api.Interfaces;
using Evvovik.DataExchange.Api.Schemas.Dxd;
using Evvovik.DataExchange.Common.Types;
using ICSharpCode.SharpZipLib.Zip;

namespace Evvovik.DataExchange.Api.Model
{
    /// <summary>A case: its document (Ref) and the payload files of its margin lines.</summary>
    public class DxdModel
    {
        public DentalCaseType Ref { get; set; }
        public LinePayloadType[] Lines { get; set; }
    }

    /// <summary>Converts tooth numbers between the FDI (international) and the ADA (universal) scheme.</summary>
    public class OdontogramHelper
    {
        public enum SiEOdontogramType
        {
            International,
            Universal
        }

        public SiEOdontogramType Odontogram { get; set; }

        /// <summary>FDI 18..11, 21..28, 38..31, 41..48 become ADA 1..32; anything else 0.</summary>
        public int InternationalToAmerican(int fdi)
        {
            int quadrant = fdi / 10;
            int tooth = fdi % 10;
            if (tooth < 1 || tooth > 8)
                return 0;
            switch (quadrant)
            {
                case 1: return 9 - tooth;
                case 2: return 8 + tooth;
                case 3: return 25 - tooth;
                case 4: return 24 + tooth;
                default: return 0;
            }
        }
    }

    public class ProductionOrderType
    {
        public MaterialType Material { get; set; }
    }

    public class ToothDetails
    {
        public ProductionOrderType ProductionOrder { get; set; }
    }

    /// <summary>What the odontogram knows of one tooth (key -1: of the whole case, with its Parents).</summary>
    public class ToothData
    {
        public string Id { get; set; }
        public int ToothNoADA { get; set; }
        public ComplexRestorationType RestorationDefinition { get; set; }
        public ComplexRestorationType ExtendedData { get; set; }
        public ToothDetails Details { get; set; }
        public AbutmentType AbutmentDefinition { get; set; }
        public Dictionary<string, ComplexRestorationType> Parents { get; set; } = new Dictionary<string, ComplexRestorationType>();
    }

    public class OdontogramNode
    {
        public OdontogramNode(int key, ToothData data)
        {
            Key = key;
            Data = data;
        }

        public int Key { get; }
        public ToothData Data { get; }
    }

    public class OdontogramNodes : KeyedCollection<int, OdontogramNode>
    {
        protected override int GetKeyForItem(OdontogramNode item)
        {
            return item.Key;
        }
    }

    /// <summary>
    /// The case's restorations by tooth: one node per single-tooth restoration under its number in
    /// the helper's scheme, and node -1 with the multi-tooth ("Parent") restorations.
    /// </summary>
    public class DxdOdontogram
    {
        public DxdOdontogram(DentalCaseType caseRef, OdontogramHelper helper, Dictionary<string, object> models)
        {
            Data = new OdontogramNodes();
            var parents = new Dictionary<string, ComplexRestorationType>();
            foreach (var restoration in caseRef.Restorations ?? new LRestorationsType[0])
            {
                var simple = restoration.Item as SimpleRestorationType;
                var complex = restoration.Item as ComplexRestorationType;
                if (simple != null)
                {
                    int number = helper.Odontogram == OdontogramHelper.SiEOdontogramType.Universal ? helper.InternationalToAmerican(simple.toothRef) : simple.toothRef;
                    if (number == 0 || Data.Contains(number))
                        throw new DataExchangeException("Tooth " + simple.toothRef + " is invalid or restored twice");
                    var definition = new ComplexRestorationType { Id = simple.Id, type = "Single", PreparationType = simple.PreparationType };
                    Data.Add(new OdontogramNode(number, new ToothData
                    {
                        Id = simple.Id,
                        ToothNoADA = number,
                        RestorationDefinition = definition,
                        ExtendedData = definition,
                        Details = new ToothDetails { ProductionOrder = new ProductionOrderType { Material = simple.Material ?? new MaterialType() } },
                        AbutmentDefinition = simple.Abutment
                    }));
                }
                else if (complex != null && complex.type == "Parent")
                {
                    parents[complex.Id] = complex;
                }
            }
            if (parents.Count > 0)
                Data.Add(new OdontogramNode(-1, new ToothData { Id = "case", ToothNoADA = -1, Parents = parents }));
        }

        public OdontogramNodes Data { get; }
    }

    /// <summary>Base of the CAD/CAM export formatters: collect a case's items, then serialize them.</summary>
    public abstract class FormatterBase
    {
        /// <summary>Scan coordinates are in 25 nm units; the files are in millimetres.</summary>
        private const float NanoToMillimetre = 40f;

        protected FormatterBase()
        {
        }

        public abstract void CollectRequiredData(Guid caseId, CadCamFormatItem item, Tuple<DxdModel, Dictionary<string, object>, Dictionary<string, object>> data, IProgress progress);

        public abstract void SerializeData(Stream pData, Guid caseId, IProgress progress);

        public abstract void Reset(Guid caseId);

        /// <summary>
        /// Writes models[modelName] as a PLY mesh with vertex colours into the zip entry
        /// name + nameModifier + ".ply". prevStream receives the written content (the previous one is
        /// disposed); lastItem tells whether this was the last mesh of the models.
        /// </summary>
        protected void WriteModelsAsTexturedPLY(IProgress progress, Dictionary<string, object> models, ZipOutputStream zipOutputStream, string name, string nameModifier, string modelName, ref bool lastItem, ref MemoryStream prevStream)
        {
            var mesh = models[modelName] as DxdMesh;
            if (mesh == null || mesh.Vertices == null || mesh.Triangles == null || mesh.Triangles.Length % 3 != 0)
                throw new DataExchangeException("Model " + modelName + " is no triangle mesh");

            var ply = new MemoryStream();
            using (var writer = new StreamWriter(ply, new UTF8Encoding(false), 65536, true) { NewLine = "\n" })
            {
                writer.WriteLine("ply");
                writer.WriteLine("format ascii 1.0");
                writer.WriteLine("element vertex " + mesh.Vertices.Length);
                writer.WriteLine("property float x");
                writer.WriteLine("property float y");
                writer.WriteLine("property float z");
                writer.WriteLine("property uchar red");
                writer.WriteLine("property uchar green");
                writer.WriteLine("property uchar blue");
                writer.WriteLine("element face " + mesh.Triangles.Length / 3);
                writer.WriteLine("property list uchar int vertex_indices");
                writer.WriteLine("end_header");
                for (int i = 0; i < mesh.Vertices.Length; i++)
                {
                    var v = mesh.Vertices[i];
                    uint rgb = mesh.Colors != null && i < mesh.Colors.Length ? mesh.Colors[i] : 0xFFFFFFu;
                    writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5}",
                        v.X / NanoToMillimetre, v.Y / NanoToMillimetre, v.Z / NanoToMillimetre, (rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF));
                }
                for (int t = 0; t < mesh.Triangles.Length; t += 3)
                    writer.WriteLine("3 " + mesh.Triangles[t] + " " + mesh.Triangles[t + 1] + " " + mesh.Triangles[t + 2]);
            }

            WriteToZipStream(name + nameModifier + ".ply", zipOutputStream, ply);
            prevStream?.Dispose();
            prevStream = ply;
            lastItem = models.Where(m => m.Value is DxdMesh).Select(m => m.Key).LastOrDefault() == modelName;
        }

        /// <summary>Adds the whole content of the stream as one entry of the zip.</summary>
        protected void WriteToZipStream(string entryName, ZipOutputStream zipOutputStream, MemoryStream content)
        {
            var entry = new ZipEntry(entryName) { DateTime = DateTime.Now, Size = content.Length };
            zipOutputStream.PutNextEntry(entry);
            content.Position = 0;
            content.CopyTo(zipOutputStream);
            zipOutputStream.CloseEntry();
        }
    }
}

namespace Evvovik.DataExchange.Api.Extensions
{
    // No extension of the host API is used by the UDX formatter; the namespace is imported by it.
}
