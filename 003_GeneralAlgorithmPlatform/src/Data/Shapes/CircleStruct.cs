/*
 * Circle laid out sequentially for marshalling, holding a center point, radius, fill and border
 * colors, and a border thickness.
 */
using System.Runtime.InteropServices;

namespace GeneralAlgorithmPlatform.Data.Shapes
{
    [StructLayout(LayoutKind.Sequential)]
    public struct CircleStruct
    {
        public PointStruct Center;

        public int Radius;

        public ColorCode Fill;

        public ColorCode Border;

        public int BorderThickness;
    }
}
