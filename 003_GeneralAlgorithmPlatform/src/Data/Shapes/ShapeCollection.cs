namespace GeneralAlgorithmPlatform.Data.Shapes
{
    /// <summary>
    /// The class form of ShapeStruct: 128 slots of each kind, of which each count gives how many
    /// leading entries are valid.
    /// </summary>
    public class ShapeCollection
    {
        public ShapeCollection()
        {
            Points = new Point[128];
            Lines = new Line[128];
            Circles = new Circle[128];
            Polygons = new Polygon[128];
        }

        public Point[] Points { get; set; }
        public int NumberOfPoints { get; set; }

        public Line[] Lines { get; set; }
        public int NumberOfLines { get; set; }

        public Circle[] Circles { get; set; }
        public int NumberOfCircles { get; set; }

        public Polygon[] Polygons { get; set; }
        public int NumberOfPolygons { get; set; }
    }
}
