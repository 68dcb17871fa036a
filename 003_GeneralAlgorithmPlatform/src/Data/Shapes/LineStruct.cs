/*
 * Line segment between two points, with its own color and thickness.
 */
namespace GeneralAlgorithmPlatform.Data.Shapes
{
    public struct LineStruct
    {
        public PointStruct StartPoint;

        public PointStruct EndPoint;

        public ColorCode Color;

        public int Thickness;
    }
}
