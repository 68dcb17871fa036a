/*
 * Class form of a CircleStruct: the constructor copies the radius, fill, border and border
 * thickness, and builds its own Point for the center.
 */
namespace GeneralAlgorithmPlatform.Data.Shapes
{
    public class Circle : IShape
    {
        public Circle(CircleStruct source)
        {
            Center = new Point(source.Center);
            Radius = source.Radius;
            Fill = source.Fill;
            Border = source.Border;
            BorderThickness = source.BorderThickness;
        }

        public Point Center { get; set; }
        public int Radius { get; set; }
        public ColorCode Fill { get; set; }
        public ColorCode Border { get; set; }
        public int BorderThickness { get; set; }
    }
}
