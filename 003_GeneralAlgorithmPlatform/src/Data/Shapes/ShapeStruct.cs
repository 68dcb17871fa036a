/*
 * Shape container laid out sequentially, holding points, lines, circles and polygons, each in a
 * fixed 128-slot array marshalled inline by value. Each count field records how many leading
 * entries of its array are in use, and it should stay within 0 to 128.
 */
using System.Runtime.InteropServices;

namespace GeneralAlgorithmPlatform.Data.Shapes
{
    [StructLayout(LayoutKind.Sequential)]
    public struct ShapeStruct
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public PointStruct[] Points;

        public int NumberOfPoints;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public LineStruct[] Lines;

        public int NumberOfLines;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public CircleStruct[] Circles;

        public int NumberOfCircles;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public PolygonStruct[] Polygons;

        public int NumberOfPolygons;
    }
}
