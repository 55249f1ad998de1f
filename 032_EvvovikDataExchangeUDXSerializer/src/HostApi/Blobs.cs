// Binary data of a case, written from UDXFormatter's calls: the scan meshes (the values of the
// models dictionary) and the margin lines (the values of the lines dictionary). Coordinates are in
// 25 nm units, as the formatter's NANO_25_TO_MM_FACTOR says.
namespace Evvovik.DataExchange.Api.Blobs
{
    public struct Point3F
    {
        public Point3F(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float X;
        public float Y;
        public float Z;
    }

    /// <summary>A triangle mesh; Colors (0xRRGGBB per vertex) may be null.</summary>
    public class DxdMesh
    {
        public Point3F[] Vertices { get; set; }
        /// <summary>Three vertex indices per triangle.</summary>
        public int[] Triangles { get; set; }
        public uint[] Colors { get; set; }
    }

    /// <summary>A margin line: the vertices of its Hermite spline.</summary>
    public class DotStream
    {
        public Point3F[] SplineVertexes { get; set; }

        public uint HermiteSplineVertexCount
        {
            get { return SplineVertexes == null ? 0u : (uint)SplineVertexes.Length; }
        }
    }
}
