/*
 * Moves the four camera positions by the change in active-area offset, so they stay correct
 * relative to the new origin. The difference, new offset minus old offset, is subtracted from each
 * camera point on both axes. For example, an old left offset of 20 and a new one of 120 give a
 * difference of 100, so a camera at X 50 moves to X -50. The new active size and offset are copied
 * straight to the output, and only a null input fails.
 */
using System.Windows;

namespace ActiveAreaCalibrator.Model
{
    class Calibrator
    {
        public static bool Calibrate(CalibrationInput input, out CalibrationOutput output)
        {
            // init output
            output = new CalibrationOutput();

            // check input
            if (input == null)
            {
                // Output was allocated before this check, so a caller gets a non-null
                // CalibrationOutput even when false is returned.
                return false;
            }

            // We calculate the new camera positions and update
            // to active area output directly.
            // No need to adjust the offset.
            int offsetXToOld = input.NewActiveOffsetLeft - input.ActiveOffsetLeft;
            // A positive difference means the origin moved right or down. Each camera coordinate
            // then gets smaller by the same amount.
            int offsetYToOld = input.NewActiveOffsetTop - input.ActiveOffsetTop;
            Point newPos0 = new Point(
                input.CameraPosition0.X - offsetXToOld,
                input.CameraPosition0.Y - offsetYToOld);
            Point newPos1 = new Point(
                input.CameraPosition1.X - offsetXToOld,
                input.CameraPosition1.Y - offsetYToOld);
            Point newPos2 = new Point(
                input.CameraPosition2.X - offsetXToOld,
                input.CameraPosition2.Y - offsetYToOld);
            Point newPos3 = new Point(
                input.CameraPosition3.X - offsetXToOld,
                input.CameraPosition3.Y - offsetYToOld);

            // Size and offset pass through unchanged. Only the camera positions are computed here.
            output.NewActiveWidth = input.NewActiveWidth;
            output.NewActiveHeight = input.NewActiveHeight;
            output.NewActiveOffsetLeft = input.NewActiveOffsetLeft;
            output.NewActiveOffsetTop = input.NewActiveOffsetTop;
            output.NewCameraPosition0 = newPos0;
            output.NewCameraPosition1 = newPos1;
            output.NewCameraPosition2 = newPos2;
            output.NewCameraPosition3 = newPos3;
            return true;
        }
    }
}
