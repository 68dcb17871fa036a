using System.Windows.Media;

namespace GeneralAlgorithmPlatform.Template.TouchCanvasTemplate
{
    /// <summary>
    /// A GLUserControl that keeps the touch strokes fed to touchPointHandler and draws them.
    /// </summary>
    public abstract class TouchGLUserControl : GLUserControl
    {
        protected readonly TouchPointHandler touchPointHandler = new TouchPointHandler();

        public TouchGLUserControl(int horizontalResolution, int verticalResolution, bool listenKeyEvents)
            : base(horizontalResolution, verticalResolution, listenKeyEvents)
        {
        }

        /// <summary>
        /// Draws each stroke in its brush, a lone point as a point and longer strokes as joined
        /// segments. Stroke points are in the control's pixels, so they are mapped to the virtual
        /// resolution that the drawing methods take.
        /// </summary>
        protected void DrawTouchPoint()
        {
            var glControlWidth = (double)glControl.ClientSize.Width;
            var glControlHeight = (double)glControl.ClientSize.Height;

            foreach (var stroke in touchPointHandler.GetTouchPoints())
            {
                var brush = (SolidColorBrush)stroke.Item1;
                var points = stroke.Item2;
                int previousX = 0, previousY = 0;
                for (var i = 0; i < points.Count; i++)
                {
                    var x = (int)(points[i].X / glControlWidth * horizontalResolution);
                    var y = (int)(points[i].Y / glControlHeight * verticalResolution);
                    if (i == 0)
                    {
                        DrawPoint(x, y, brush, 3);
                    }
                    else
                    {
                        DrawLine(previousX, previousY, x, y, brush, 3);
                    }
                    previousX = x;
                    previousY = y;
                }
            }
        }
    }
}
