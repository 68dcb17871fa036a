/*
 * Polygon laid out sequentially, with room for 64 vertices marshalled inline; NumberOfSides tells
 * how many of them are in use.
 */
using System.Runtime.InteropServices;

namespace GeneralAlgorithmPlatform.Data.Shapes
{
    [StructLayout(LayoutKind.Sequential)]
    public struct PolygonStruct
    {
        /// <summary>
        /// Marshalling copies exactly 64 elements by value, so the managed array must hold 64
        /// entries, not just the used sides.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public PointStruct[] Points;

        public int NumberOfSides;

        public ColorCode Fill;

        public ColorCode Border;

        public int BorderThickness;
    }
}
