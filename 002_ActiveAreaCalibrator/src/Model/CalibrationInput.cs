/*
 * Bundles the screen size, the current and the requested active area, and four camera positions as
 * input to a calibration step. The right and bottom margins are derived from the other values.
 */
namespace ActiveAreaCalibrator.Model
{
    using System.Windows;

    /// <summary>
    /// The input structure for the calibration process.
    /// </summary>
    internal class CalibrationInput
    {
        /// <summary>
        /// These are plain auto-properties, so setting a width or a left offset later does not
        /// update the derived right or bottom offsets.
        /// </summary>
        public int ScreenWidth { get; set; }
        public int ScreenHeight { get; set; }

        public int ActiveWidth { get; set; }
        public int ActiveHeight { get; set; }
        public int ActiveOffsetLeft { get; set; }
        public int ActiveOffsetRight { get; set; }
        public int ActiveOffsetTop { get; set; }
        public int ActiveOffsetBottom { get; set; }

        public int NewActiveWidth { get; set; }
        public int NewActiveHeight { get; set; }
        public int NewActiveOffsetLeft { get; set; }
        public int NewActiveOffsetRight { get; set; }
        public int NewActiveOffsetTop { get; set; }
        public int NewActiveOffsetBottom { get; set; }

        public Point CameraPosition0 { get; set; }
        public Point CameraPosition1 { get; set; }
        public Point CameraPosition2 { get; set; }
        public Point CameraPosition3 { get; set; }

        /// <summary>
        /// Leaves every size and offset at 0 and every camera at (0, 0).
        /// </summary>
        public CalibrationInput()
        {
            CameraPosition0 = new Point();
            CameraPosition1 = new Point();
            CameraPosition2 = new Point();
            CameraPosition3 = new Point();
        }

        /// <summary>
        /// Callers give only left and top offsets for both areas; the right and bottom offsets are
        /// computed in the body.
        /// </summary>
        public CalibrationInput(int screenWidth, int screenHeight,
                                int activeWidth, int activeHeight, int activeOffsetLeft, int activeOffsetTop,
                                int newActiveWidth, int newActiveHeight, int newActiveOffsetLeft, int newActiveOffsetTop,
                                Point cameraPosition0, Point cameraPosition1, Point cameraPosition2, Point cameraPosition3)
        {
            ScreenWidth = screenWidth;
            ScreenHeight = screenHeight;

            ActiveWidth = activeWidth;
            ActiveHeight = activeHeight;
            ActiveOffsetLeft = activeOffsetLeft;
            // The right margin is what is left of the screen width: screen 1920, active 1800 and
            // left 40 give 1920 - 1800 - 40 = 80. There is no range check, so active plus left
            // larger than the screen gives a negative value. The bottom offset and the new offsets
            // are derived the same way.
            ActiveOffsetRight = screenWidth - activeWidth - activeOffsetLeft;
            ActiveOffsetTop = activeOffsetTop;
            ActiveOffsetBottom = screenHeight - activeHeight - activeOffsetTop;

            NewActiveWidth = newActiveWidth;
            NewActiveHeight = newActiveHeight;
            NewActiveOffsetLeft = newActiveOffsetLeft;
            NewActiveOffsetRight = screenWidth - newActiveWidth - newActiveOffsetLeft;
            NewActiveOffsetTop = newActiveOffsetTop;
            NewActiveOffsetBottom = screenHeight - newActiveHeight - newActiveOffsetTop;
            
            CameraPosition0 = cameraPosition0;
            CameraPosition1 = cameraPosition1;
            CameraPosition2 = cameraPosition2;
            CameraPosition3 = cameraPosition3;
        }
    }
}
