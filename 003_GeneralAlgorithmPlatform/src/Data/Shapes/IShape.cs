namespace GeneralAlgorithmPlatform.Data.Shapes
{
    /// <summary>
    /// Marks what a DrawingCanvas can draw; the canvas picks the drawing by the concrete type.
    /// </summary>
    public interface IShape
    {
    }
}
