/*
 * Class form of a PointStruct that copies position, color and thickness; Line, Circle and Polygon
 * build their points with it.
 */
namespace GeneralAlgorithmPlatform.Data.Shapes
{
    public class Point : IShape
    {
        public Point(PointStruct source)
        {
            X = source.X;
            Y = source.Y;
            Color = source.Color;
            Thickness = source.Thickness;
        }

        public int X { get; set; }
        public int Y { get; set; }
        public ColorCode Color { get; set; }
        public int Thickness { get; set; }
    }
}
