/*
 * Runs a four-corner touch calibration of the active area. Start empties the corner collectors,
 * opens a log named by the time and arms the processor. Each later ProcessTouch call hands the
 * touch to the collector of the current corner, moving from left-top to right-top, right-bottom
 * and left-bottom, then waits for a touch with TipSwitch 0. Calibrate then turns the four averaged
 * corners into a new active area, has Calibrator shift the camera positions, and writes both to
 * DeviceSingleton through UpdateOutput. Reset follows the same path with target values read from
 * ScreenInfo.ini. Progress reaches the window through the two callbacks, with corners indexed 0 to
 * 3.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ActiveAreaCalibrator.Device;
using Ini.IO;

namespace ActiveAreaCalibrator.Model
{
    /// <summary>
    /// CalibrationProcessor
    /// </summary>
    class CalibrationProcessor
    {
        /// <summary>
        /// Callback function <see cref="MainWindow.ShowMessage"/>.
        /// </summary>
        private readonly Action<string, Brush> showMessage;
        /// <summary>
        /// Callback function <see cref="MainWindow.UpdateCornerState"/>.
        /// </summary>
        private readonly Action<int, Brush> updateCorner;
        /// <summary>
        /// Logger for the calibration process.
        /// </summary>
        private Logger logger;
        /// <summary>
        /// Flag for indicating that calibration is started.
        /// </summary>
        private readonly SharedVariable<bool> started = new SharedVariable<bool>(false);
        /// <summary>
        /// Current calibration state. The state machine is as the following order: 
        /// 1. CAL_STATE_START 
        /// 2. CAL_STATE_COLLECT_LEFT_TOP_TOUCHES 
        /// 3. CAL_STATE_COLLECT_RIGHT_TOP_TOUCHES 
        /// 4. CAL_STATE_COLLECT_RIGHT_BOTTOM_TOUCHES 
        /// 5. CAL_STATE_COLLECT_LEFT_BOTTOM_TOUCHES 
        /// 6. CAL_STATE_WAIT_FOR_TOUCH_UP 
        /// 7. CAL_STATE_CALIBRATE 
        /// 8. CAL_STATE_FINISH
        /// </summary>
        private readonly SharedVariable<CalibrationState> state = new SharedVariable<CalibrationState>(CalibrationState.Start);
        /// <summary>
        /// Collector for left top touches.
        /// </summary>
        private readonly TouchCollector leftTopCollector = new TouchCollector();
        /// <summary>
        /// Collector for right top touches.
        /// </summary>
        private readonly TouchCollector rightTopCollector = new TouchCollector();
        /// <summary>
        /// Collector for right bottom touches.
        /// </summary>
        private readonly TouchCollector rightBottomCollector = new TouchCollector();
        /// <summary>
        /// Collector for left bottom touches.
        /// </summary>
        private readonly TouchCollector leftBottomCollector = new TouchCollector();
        /// <summary>
        /// Initializes a new instance of the <see cref="CalibrationProcessor"/> class.
        /// </summary>
        /// <param name="showMessage"><see cref="MainWindow.ShowMessage"/>.</param>
        /// <param name="updateCorner"><see cref="MainWindow.UpdateCornerState"/>.</param>
        public CalibrationProcessor(Action<string, Brush> showMessage, Action<int, Brush> updateCorner)
        {
            // Both callbacks are later invoked with no null check, so they must be non-null before
            // Start or ProcessTouch runs.
            this.showMessage = showMessage;
            this.updateCorner = updateCorner;
        }
        /// <summary>
        /// Starts calibration.
        /// </summary>
        public bool Start()
        {
            // Every collector starts empty, so touches of an earlier run don't finish a corner.
            leftTopCollector.Initialize();
            rightTopCollector.Initialize();
            rightBottomCollector.Initialize();
            leftBottomCollector.Initialize();
            // The state is set before started becomes true, so the first touch that gets past the
            // started check is already taken as a left-top touch.
            state.Value = CalibrationState.CollectLeftTopTouches;
            ShowMessage(LanguageXmlDataProviderHelper.XmlNodeString("Language/TopLeft"));
            // Corner 0 is left-top. Red marks the corner waiting for touches, and ProcessTouch
            // turns it green once that corner is done.
            updateCorner.Invoke(0, Brushes.Red);
            // One log file is made per Start, named by local time to the second. Two Starts within
            // the same second get the same file name.
            string logFileName = string.Format("{0}.log", DateTime.Now.ToString("yyyyMMddHHmmss"));
            logger = new Logger(logFileName);
            // Started is set only after the logger exists, because ProcessTouch and Calibrate
            // write to logger with no null check.
            started.Value = true;
            // Always returns true.
            return true;
        }
        /// <summary>
        /// Stops calibration.
        /// </summary>
        public void Stop()
        {
            // The null check lets Stop run before any Start or twice in a row. The logger is
            // closed, disposed and dropped, and the next Start makes a new one.
            if (logger != null)
            {
                logger.Close();
                logger.Dispose();
                logger = null;
            }
            // Once started is false, ProcessTouch ignores every touch. The state is left as it was
            // until the next Start, so IsFinished keeps its last answer.
            started.Value = false;
        }
        /// <summary>
        /// Determines whether this calibration is finished.
        /// </summary>
        public bool IsFinished()
        {
            // True only after ProcessTouch has run a successful Calibrate. A direct call to
            // Calibrate does not change the state.
            return state.Value == CalibrationState.Finish;
        }
        /// <summary>
        /// Processes the input touch.
        /// </summary>
        public void ProcessTouch(Touch touch)
        {
            if (!started.Value) // if calibration is not started, return immediately.
            {
                return;
            }

            // Start, Calibrate and Finish have no case here, so a touch in one of those states
            // changes nothing in this switch.
            switch (state.Value) // process each state.
            {
                case CalibrationState.CollectLeftTopTouches: // collect left-top touches.
                    // A touch outside the expected quadrant is dropped without logging, so a stray
                    // touch elsewhere never counts toward this corner.
                    if (IsValidTouch(touch, state.Value))
                    {
                        logger.WriteLine("Collect left-top touch ({0}, {1})", new object[] { touch.X, touch.Y });
                        leftTopCollector.AddTouch(touch.X, touch.Y);
                        // TouchCollector decides when enough touches have been taken. On that
                        // touch the corner turns green, the state advances, the next prompt is
                        // shown and the next corner turns red, in that order.
                        if (leftTopCollector.IsFinished()) // finish to collect touches.
                        {
                            updateCorner.Invoke(0, Brushes.Green);
                            state.Value = CalibrationState.CollectRightTopTouches; // transit to next state.
                            ShowMessage(LanguageXmlDataProviderHelper.XmlNodeString("Language/TopRight"));
                            updateCorner.Invoke(1, Brushes.Red);
                        }
                    }
                    break;
                case CalibrationState.CollectRightTopTouches: // collect right-top touches.
                    if (IsValidTouch(touch, state.Value))
                    {
                        logger.WriteLine("Collect right-top touch ({0}, {1})", new object[] { touch.X, touch.Y });
                        rightTopCollector.AddTouch(touch.X, touch.Y);
                        if (rightTopCollector.IsFinished()) // finish to collect touches.
                        {
                            updateCorner.Invoke(1, Brushes.Green);
                            state.Value = CalibrationState.CollectRightBottomTouches; // transit to next state.
                            ShowMessage(LanguageXmlDataProviderHelper.XmlNodeString("Language/BottomRight"));
                            updateCorner.Invoke(2, Brushes.Red);
                        }
                    }
                    break;
                case CalibrationState.CollectRightBottomTouches: // collect right-bottom touches.
                    if (IsValidTouch(touch, state.Value))
                    {
                        logger.WriteLine("Collect right-bottom touch ({0}, {1})", new object[] { touch.X, touch.Y });
                        rightBottomCollector.AddTouch(touch.X, touch.Y);
                        if (rightBottomCollector.IsFinished()) // finish to collect touches.
                        {
                            updateCorner.Invoke(2, Brushes.Green);
                            state.Value = CalibrationState.CollectLeftBottomTouches; // transit to next state.
                            ShowMessage(LanguageXmlDataProviderHelper.XmlNodeString("Language/BottomLeft"));
                            updateCorner.Invoke(3, Brushes.Red);
                        }
                    }
                    break;
                case CalibrationState.CollectLeftBottomTouches: // collect left-bottom touches.
                    if (IsValidTouch(touch, state.Value))
                    {
                        logger.WriteLine("Collect left-bottom touch ({0}, {1})", new object[] { touch.X, touch.Y });
                        leftBottomCollector.AddTouch(touch.X, touch.Y);
                        if (leftBottomCollector.IsFinished()) // finish to collect touches.
                        {
                            updateCorner.Invoke(3, Brushes.Green);
                            // After the last corner no corner is painted red. The processor only
                            // waits for the finger to lift.
                            state.Value = CalibrationState.WaitForTouchUp;
                            ShowMessage(LanguageXmlDataProviderHelper.XmlNodeString("Language/WaitForTouchUp"));
                        }
                    }
                    break;
                case CalibrationState.WaitForTouchUp: // wait for touch up.
                    // The touch position is ignored here. Only the tip switch decides the move to
                    // Calibrate.
                    if (touch.TipSwitch == 0) // touch up event is received.
                    {
                        state.Value = CalibrationState.Calibrate;
                        ShowMessage(LanguageXmlDataProviderHelper.XmlNodeString("Language/InProgress"), Brushes.Yellow);
                    }
                    break;
            }

            // This check sits after the switch, so calibration runs in the same call that saw the
            // touch-up. If Calibrate returns false, the state stays Calibrate and every later
            // touch tries Calibrate again.
            if (state.Value == CalibrationState.Calibrate)
            {
                if (Calibrate())
                {
                    state.Value = CalibrationState.Finish;
                    ShowMessage(LanguageXmlDataProviderHelper.XmlNodeString("Language/Finish"), Brushes.Green);
                }
            }
        }
        /// <summary>
        /// Determines whether the input touch is valid for current state.
        /// </summary>
        /// <param name="touch"><see cref="Device.Touch"/>.</param>
        /// <param name="state">Current state.</param>
        private bool IsValidTouch(Touch touch, CalibrationState state)
        {
            // The halves use integer division. For example, a width of 1921 gives 960.
            int halfWidth = DeviceSingleton.Instance.ActiveAreaWidth / 2;
            int halfHeight = DeviceSingleton.Instance.ActiveAreaHeight / 2;

            // Every comparison below is strict, so a touch exactly on a centre line (X ==
            // halfWidth or Y == halfHeight) belongs to no quadrant and is rejected. Any state
            // other than the four corner states also gives false.
            bool SameArea = false;
            switch (state)
            {
                case CalibrationState.CollectLeftTopTouches:
                    if (touch.X < halfWidth && touch.Y < halfHeight)
                        SameArea = true;
                    break;
                case CalibrationState.CollectRightTopTouches:
                    if (touch.X > halfWidth && touch.Y < halfHeight)
                        SameArea = true;
                    break;
                case CalibrationState.CollectRightBottomTouches:
                    if (touch.X > halfWidth && touch.Y > halfHeight)
                        SameArea = true;
                    break;
                case CalibrationState.CollectLeftBottomTouches:
                    if (touch.X < halfWidth && touch.Y > halfHeight)
                        SameArea = true;
                    break;
            }
            return SameArea;
        }

        public bool Reset()
        {
            DeviceSingleton device = DeviceSingleton.Instance;
            // Values are read from the section named by the device's model number. Each key falls
            // back to the device's current value, so a missing key leaves that value as it is.
            IniFile iniFile = new IniFile("ScreenInfo.ini");
            string ModelNumber = DeviceSingleton.Instance.ModelNumber.ToString();

            int iScrWidth = iniFile.GetValue(ModelNumber, "ScreenWidth", device.ScreenWidth);
            int iScrHeight = iniFile.GetValue(ModelNumber, "ScreenHeight", device.ScreenHeight);
            int iActWidth = iniFile.GetValue(ModelNumber, "ActiveWidth", device.ActiveAreaWidth);
            int iActHeight = iniFile.GetValue(ModelNumber, "ActiveHeight", device.ActiveAreaHeight);
            int iActOffsetLeft = iniFile.GetValue(ModelNumber, "ActiveOffsetLeft", device.ActiveAreaHorizontalOffset);
            int iActOffsetTop = iniFile.GetValue(ModelNumber, "ActiveOffsetTop", device.ActiveAreaVerticalOffset);

            // When the file matches the device in all six values, nothing is written and the
            // result is true.
            if (iScrWidth == device.ScreenWidth &&
                iScrHeight == device.ScreenHeight &&
                iActWidth == device.ActiveAreaWidth &&
                iActHeight == device.ActiveAreaHeight &&
                iActOffsetLeft == device.ActiveAreaHorizontalOffset &&
                iActOffsetTop == device.ActiveAreaVerticalOffset)
            {
                return true;
            }

            // This pairs the device's current active area and camera positions with the target
            // active area from the file. Calibrator then shifts the cameras by the difference in
            // offset.
            CalibrationInput input = new CalibrationInput(
                iScrWidth,
                iScrHeight,
                device.ActiveAreaWidth,
                device.ActiveAreaHeight,
                device.ActiveAreaHorizontalOffset,
                device.ActiveAreaVerticalOffset,
                iActWidth,
                iActHeight,
                iActOffsetLeft,
                iActOffsetTop,
                device.CameraPosition0,
                device.CameraPosition1,
                device.CameraPosition2,
                device.CameraPosition3);
            CalibrationOutput output;

            if (!Calibrator.Calibrate(input, out output))
            {
                return false;
            }

            return UpdateOutput(output);
        }
        /// <summary>
        /// Starts to calibrate.
        /// </summary>
        public bool Calibrate()
        {
            // Uses logger with no null check, so Start must have run first.
            DeviceSingleton device = DeviceSingleton.Instance;
            // collect the average touches and adjusting offset
            Touch leftTop = leftTopCollector.AverageTouch();
            Touch rightTop = rightTopCollector.AverageTouch();
            Touch rightBottom = rightBottomCollector.AverageTouch();
            Touch leftBottom = leftBottomCollector.AverageTouch();
            logger.WriteLine("Average left-top touch ({0}, {1})", new object[] { leftTop.X, leftTop.Y });
            logger.WriteLine("Average right-top touch ({0}, {1})", new object[] { rightTop.X, rightTop.Y });
            logger.WriteLine("Average right-bottom touch ({0}, {1})", new object[] { rightBottom.X, rightBottom.Y });
            logger.WriteLine("Average left-bottom touch ({0}, {1})", new object[] { leftBottom.X, leftBottom.Y });

            // This builds the bounding box of the four averages. For example, left-top (100,80),
            // right-top (1820,90), right-bottom (1830,1000) and left-bottom (110,990) give minLeft
            // 100, maxRight 1830, minTop 80 and maxBottom 1000.
            int minLeft = Math.Min(leftTop.X, leftBottom.X);
            int maxRight = Math.Max(rightTop.X, rightBottom.X);
            int minTop = Math.Min(leftTop.Y, rightTop.Y);
            int maxBottom = Math.Max(leftBottom.Y, rightBottom.Y);

            int outScreenWidth = device.ScreenWidth;
            int outScreenHeight = device.ScreenHeight;
            // With the numbers above, the width is 1830-100 = 1730 and the height is 1000-80 =
            // 920.
            int outActiveWidth = maxRight - minLeft;
            int outActiveHeight = maxBottom - minTop;
            // Touch coordinates are taken relative to the current active area, so the current
            // offset is added. With a horizontal offset of 20, the new left offset is 100+20 =
            // 120.
            int outActiveOffsetLeft = minLeft + device.ActiveAreaHorizontalOffset;
            int outActiveOffsetTop = minTop + device.ActiveAreaVerticalOffset;

            CalibrationInput input = new CalibrationInput(
                outScreenWidth,
                outScreenHeight,
                device.ActiveAreaWidth,
                device.ActiveAreaHeight,
                device.ActiveAreaHorizontalOffset,
                device.ActiveAreaVerticalOffset,
                outActiveWidth,
                outActiveHeight,
                outActiveOffsetLeft,
                outActiveOffsetTop,
                device.CameraPosition0,
                device.CameraPosition1,
                device.CameraPosition2,
                device.CameraPosition3);
            CalibrationOutput output;

            // On failure nothing is logged or written to the device.
            if (!Calibrator.Calibrate(input, out output))
            {
                return false;
            }

            logger.WriteLine("Output Screen: {0}x{1}", new object[] { outScreenWidth, outScreenHeight });
            logger.WriteLine("Output Active: {0}x{1}", new object[] { outActiveWidth, outActiveHeight });
            logger.WriteLine("Output Active Offset: {0}x{1}", new object[] { outActiveOffsetLeft, outActiveOffsetTop });
            logger.WriteLine("Output Camera Position 0: ({0}, {1})", new object[] { output.NewCameraPosition0.X, output.NewCameraPosition0.Y });
            logger.WriteLine("Output Camera Position 1: ({0}, {1})", new object[] { output.NewCameraPosition1.X, output.NewCameraPosition1.Y });
            logger.WriteLine("Output Camera Position 2: ({0}, {1})", new object[] { output.NewCameraPosition2.X, output.NewCameraPosition2.Y });
            logger.WriteLine("Output Camera Position 3: ({0}, {1})", new object[] { output.NewCameraPosition3.X, output.NewCameraPosition3.Y });

            // The device is changed only after Calibrator has succeeded. The result of
            // UpdateOutput is what ProcessTouch uses to decide whether to move to Finish.
            return UpdateOutput(output);
        }
        /// <summary>
        /// Updates the output to Device.
        /// </summary>
        /// <param name="output"><see cref="CalibrationOutput"/>.</param>
        private bool UpdateOutput(CalibrationOutput output)
        {
            // A null output writes nothing and returns false.
            if (output == null)
            {
                return false;
            }

            // Update to Device
            var settings = DeviceSingleton.Instance;
            // These are int to ushort casts. In an unchecked context a negative value wraps
            // around, so an offset of -5 is stored as 65531.
            settings.SetSetting(ParentNode.PN_Panel, ChildNode.CN_ActiveAreaX, (ushort)output.NewActiveWidth);
            settings.SetSetting(ParentNode.PN_Panel, ChildNode.CN_ActiveAreaY, (ushort)output.NewActiveHeight);
            settings.SetSetting(ParentNode.PN_Panel, ChildNode.CN_ActiveOffsetX, (ushort)output.NewActiveOffsetLeft);
            settings.SetSetting(ParentNode.PN_Panel, ChildNode.CN_ActiveOffsetY, (ushort)output.NewActiveOffsetTop);
            // Camera coordinates go from double to float, so some precision may be lost.
            settings.SetSetting(ParentNode.PN_CAM0, ChildNode.CN_X, (float)output.NewCameraPosition0.X);
            settings.SetSetting(ParentNode.PN_CAM0, ChildNode.CN_Y, (float)output.NewCameraPosition0.Y);
            settings.SetSetting(ParentNode.PN_CAM1, ChildNode.CN_X, (float)output.NewCameraPosition1.X);
            settings.SetSetting(ParentNode.PN_CAM1, ChildNode.CN_Y, (float)output.NewCameraPosition1.Y);
            settings.SetSetting(ParentNode.PN_CAM2, ChildNode.CN_X, (float)output.NewCameraPosition2.X);
            settings.SetSetting(ParentNode.PN_CAM2, ChildNode.CN_Y, (float)output.NewCameraPosition2.Y);
            settings.SetSetting(ParentNode.PN_CAM3, ChildNode.CN_X, (float)output.NewCameraPosition3.X);
            settings.SetSetting(ParentNode.PN_CAM3, ChildNode.CN_Y, (float)output.NewCameraPosition3.Y);
            // True is returned after the writes whatever SetSetting does, since its results are
            // not checked.
            return true;
        }
        /// <summary>
        /// Shows message.
        /// </summary>
        /// <param name="message">Message string.</param>
        /// <param name="fill">Message fill.</param>
        private void ShowMessage(string message, Brush fill = null)
        {
            // A null fill becomes LightGray, so corner prompts are grey, the in-progress message
            // yellow and the finish message green.
            showMessage.Invoke(message, fill != null ? fill : Brushes.LightGray);
        }
    }
}
