/*
 * Integer coordinate point that carries its own color and thickness.
 */
namespace GeneralAlgorithmPlatform.Data.Shapes
{
    public struct PointStruct
    {
        public int X;

        public int Y;

        public ColorCode Color;

        public int Thickness;
    }
}
