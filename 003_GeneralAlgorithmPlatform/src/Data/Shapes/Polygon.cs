namespace GeneralAlgorithmPlatform.Data.Shapes
{
    public class Polygon : IShape
    {
        /// <summary>
        /// Only the first NumberOfSides points are copied, so Points holds exactly as many points
        /// as the polygon has sides, as the drawing methods expect.
        /// </summary>
        public Polygon(PolygonStruct source)
        {
            NumberOfSides = source.NumberOfSides;
            Points = new Point[NumberOfSides];
            for (var i = 0; i < NumberOfSides; i++)
            {
                Points[i] = new Point(source.Points[i]);
            }
            Fill = source.Fill;
            Border = source.Border;
            BorderThickness = source.BorderThickness;
        }

        public Point[] Points { get; set; }
        public int NumberOfSides { get; set; }
        public ColorCode Fill { get; set; }
        public ColorCode Border { get; set; }
        public int BorderThickness { get; set; }
    }
}
