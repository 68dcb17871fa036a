using System.Windows;
using ActiveAreaCalibrator.View;

namespace ActiveAreaCalibrator.Model
{
    /// <summary>
    ///     The state of an automatic calibration.
    /// </summary>
    internal enum CalibrationState
    {
        /// <summary>
        /// Corners are collected clockwise from the top left.
        /// </summary>
        Start,
        CollectLeftTopTouches,
        CollectRightTopTouches,
        CollectRightBottomTouches,
        CollectLeftBottomTouches,
        WaitForTouchUp,
        Calibrate,
        Finish
    }

    /// <summary>
    ///     The state of a window to collect touches.
    /// </summary>
    internal enum TouchCollectionState
    {
        /// <summary>
        /// Each collection window passes through these states in declaration order.
        /// </summary>
        Start,
        Ignore,
        Collect,
        Finish
    }
}
