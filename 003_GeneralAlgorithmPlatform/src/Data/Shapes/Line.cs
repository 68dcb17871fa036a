/*
 * Class form of a LineStruct: both end points become their own Point objects, and the color and
 * thickness are copied.
 */
namespace GeneralAlgorithmPlatform.Data.Shapes
{
    public class Line : IShape
    {
        public Line(LineStruct source)
        {
            StartPoint = new Point(source.StartPoint);
            EndPoint = new Point(source.EndPoint);
            Color = source.Color;
            Thickness = source.Thickness;
        }

        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public ColorCode Color { get; set; }
        public int Thickness { get; set; }
    }
}
