/*
 * Carries a calibration result: the new active area as width, height, left and top offset, plus
 * four new camera positions.
 */
namespace ActiveAreaCalibrator.Model
{
    using System.Windows;

    /// <summary>
    /// The output structure of the calibration process.
    /// </summary>
    internal class CalibrationOutput
    {
        /// <summary>
        /// Unlike CalibrationInput, only left and top offsets are held, so right and bottom need a
        /// screen size that this type does not store.
        /// </summary>
        public int NewActiveWidth { get; set; }
        public int NewActiveHeight { get; set; }
        public int NewActiveOffsetLeft { get; set; }
        public int NewActiveOffsetTop { get; set; }

        public Point NewCameraPosition0 { get; set; }
        public Point NewCameraPosition1 { get; set; }
        public Point NewCameraPosition2 { get; set; }
        public Point NewCameraPosition3 { get; set; }

        /// <summary>
        /// Sizes and offsets stay at 0, and all four cameras start at (0, 0).
        /// </summary>
        public CalibrationOutput()
        {
            NewCameraPosition0 = new Point();
            NewCameraPosition1 = new Point();
            NewCameraPosition2 = new Point();
            NewCameraPosition3 = new Point();
        }

        /// <summary>
        /// Copies each argument directly into its property, with no derivation and no checks.
        /// </summary>
        public CalibrationOutput(int newActiveWidth, int newActiveHeight, int newActiveOffsetLeft, int newActiveOffsetTop,
                                 Point newCameraPosition0, Point newCameraPosition1, Point newCameraPosition2, Point newCameraPosition3)
        {
            NewActiveWidth = newActiveWidth;
            NewActiveHeight = newActiveHeight;
            NewActiveOffsetLeft = newActiveOffsetLeft;
            NewActiveOffsetTop = newActiveOffsetTop;

            NewCameraPosition0 = newCameraPosition0;
            NewCameraPosition1 = newCameraPosition1;
            NewCameraPosition2 = newCameraPosition2;
            NewCameraPosition3 = newCameraPosition3;
        }
    }
}
