/*
 * Checks the calibrator's device layer, connection-file loading, touch collection, offset
 * calibration and logging as xUnit facts. The facts that read connections.xml run with the working
 * directory switched by InDirectory. The touch and calibration facts feed in fixed numbers and
 * check the exact averages, offsets and camera positions that come out. The logger fact checks the
 * file it leaves behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using ActiveAreaCalibrator.Device;
using ActiveAreaCalibrator.Event;
using ActiveAreaCalibrator.Model;
using Xunit;

namespace Tests
{
    public class ActiveAreaCalibratorTests
    {
        /// <summary>
        /// Changes the process-wide working directory only for the length of action, and puts the
        /// previous one back in finally, even when an assertion inside action throws.
        /// </summary>
        private static void InDirectory(string directory, Action action)
        {
            var previous = Environment.CurrentDirectory;
            Environment.CurrentDirectory = directory;
            try
            {
                action();
            }
            finally
            {
                Environment.CurrentDirectory = previous;
            }
        }

        [Fact]
        public void InitializeConnectsThePanelOfConnectionsXmlAndSettingsReadBack()
        {
            var device = DeviceSingleton.Instance;
            var connected = new List<uint>();
            DeviceConnectionEvent.Instance.Subscribe(connected.Add);

            InDirectory(AppDomain.CurrentDomain.BaseDirectory, device.Initialize);

            // Exactly one connection event is expected, for device id 0, and the device must be
            // valid afterwards.
            Assert.Equal(new uint[] { 0 }, connected);
            Assert.True(device.DeviceValid);

            // The ushort, uint and float overloads of SetSetting are all used; LoadSettings must
            // then read the same values back into the device's properties.
            Assert.True(device.SetSetting(ParentNode.PN_Panel, ChildNode.CN_X, (ushort)1920));
            device.SetSetting(ParentNode.PN_Panel, ChildNode.CN_ActiveAreaY, (ushort)1000);
            device.SetSetting(ParentNode.PN_Panel, ChildNode.CN_ActiveOffsetX, (ushort)60);
            device.SetSetting(ParentNode.PN_ID, ChildNode.CN_ModelNumber, 7u);
            device.SetSetting(ParentNode.PN_ID, ChildNode.CN_VersionMajor, 2u);
            device.SetSetting(ParentNode.PN_ID, ChildNode.CN_VersionMinor, 1u);
            device.SetSetting(ParentNode.PN_ID, ChildNode.CN_Revision_Build, 517u);
            device.SetSetting(ParentNode.PN_CAM3, ChildNode.CN_X, -50.5f);
            device.SetSetting(ParentNode.PN_CAM3, ChildNode.CN_Y, 20f);

            Assert.True(device.LoadSettings());

            Assert.Equal(1920, device.ScreenWidth);
            Assert.Equal(1000, device.ActiveAreaHeight);
            Assert.Equal(60, device.ActiveAreaHorizontalOffset);
            Assert.Equal(7u, device.ModelNumber);
            // Major 2, minor 1 and build 517 are expected to be joined as "2.1.517".
            Assert.Equal("2.1.517", device.FirmwareVersion);
            // The float X and Y written to PN_CAM3 come back as the Point (-50.5, 20), so the
            // fraction is kept.
            Assert.Equal(new Point(-50.5, 20), device.CameraPosition3);
            Assert.True(device.CommitSettings());
        }

        [Fact]
        public void LoadingAMalformedConnectionsFileFails()
        {
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(directory);
            // The panel element is never closed, so the XML is malformed and LoadVidPidDatabase
            // must return false without throwing; the fresh Guid-named directory keeps any other
            // connections.xml out.
            File.WriteAllText(Path.Combine(directory, "connections.xml"), "<connections><panel model=\"1\"></connections>");

            InDirectory(directory, () => Assert.False(DeviceConnection.LoadVidPidDatabase()));
        }

        private static void AddTouches(TouchCollector collector, int count, int x, int y)
        {
            for (var i = 0; i < count; i++)
            {
                collector.AddTouch(x, y);
            }
        }

        [Fact]
        public void TouchCollectorDropsTheFirstTouchIgnoresFiftyAndFinishesAtFifty()
        {
            var collector = new TouchCollector();
            collector.Initialize();

            // One dropped touch and fifty ignored ones at (5000, 5000), far from the later
            // touches, must not reach the average.
            AddTouches(collector, 1 + 50, 5000, 5000);
            for (var i = 0; i < 49; i++)
            {
                // X alternates between 100 and 101 over these 49 touches, so the x values sum to
                // 4924 and the y values to 9800.
                collector.AddTouch(100 + i % 2, 200);
            }
            Assert.False(collector.IsFinished());

            // This fiftieth kept touch finishes the run. The x values now total 5025, a mean of
            // 100.5, which the test expects as 100; the y values total 10001, which it expects as
            // 200.
            collector.AddTouch(101, 201);

            Assert.True(collector.IsFinished());
            var average = collector.AverageTouch();
            Assert.Equal(100, average.X);
            Assert.Equal(200, average.Y);
        }

        [Fact]
        public void AStrayTouchDiscardsTheCollectedOnesAndRestarts()
        {
            var collector = new TouchCollector();
            collector.Initialize();
            AddTouches(collector, 1 + 50 + 10, 100, 100);

            // An 11-unit jump away from the ten touches kept at (100, 100) is expected to discard
            // them.
            collector.AddTouch(111, 100);
            // After the stray touch a fresh run is expected: one touch dropped, fifty ignored, and
            // only the fiftieth kept touch, added next, finishes it.
            AddTouches(collector, 1 + 50 + 49, 300, 300);
            Assert.False(collector.IsFinished());
            collector.AddTouch(300, 300);

            Assert.True(collector.IsFinished());
            Assert.Equal(300, collector.AverageTouch().X);
        }

        [Fact]
        public void CalibratorMovesTheCamerasByTheOffsetShift()
        {
            var input = new CalibrationInput(1920, 1080, 1800, 1000, 40, 30, 1700, 900, 136, 70,
                new Point(-50, -20), new Point(1900, -20), new Point(1900, 1100), new Point(-50, 1100));
            CalibrationOutput output;

            // Right offset 80 = 1920 - 1800 - 40 and bottom offset 50 = 1080 - 1000 - 30. With the
            // new 1700 x 900 area placed at (136, 70), the new right offset is 1920 - 1700 - 136 =
            // 84 and the new bottom offset is 1080 - 900 - 70 = 110.
            Assert.Equal(80, input.ActiveOffsetRight);
            Assert.Equal(50, input.ActiveOffsetBottom);
            Assert.Equal(84, input.NewActiveOffsetRight);
            Assert.Equal(110, input.NewActiveOffsetBottom);
            Assert.True(Calibrator.Calibrate(input, out output));
            Assert.Equal(1700, output.NewActiveWidth);
            Assert.Equal(70, output.NewActiveOffsetTop);
            // The left offset grows from 40 to 136 and the top offset from 30 to 70, so each
            // camera is expected to move by the opposite, (-96, -40): (-50, -20) goes to (-146,
            // -60).
            Assert.Equal(new Point(-146, -60), output.NewCameraPosition0);
            // (1900, 1100) moves by the same (-96, -40) and ends at (1804, 1060).
            Assert.Equal(new Point(1804, 1060), output.NewCameraPosition2);
            Assert.False(Calibrator.Calibrate(null, out output));
        }

        [Fact]
        public void LoggerWritesTheDeviceHeaderOnlyBeforeTheFirstLine()
        {
            var written = Path.GetTempFileName();
            var unused = written + ".unused";
            // The temp file is deleted first, so the text read back holds only what the logger
            // wrote.
            File.Delete(written);

            using (var logger = new Logger(written))
            {
                logger.WriteLine("first {0}", 1);
                logger.WriteLine("second");
                logger.Close();
            }
            // A logger closed without writing any line is expected to leave no file.
            new Logger(unused).Close();

            var text = File.ReadAllText(written);
            Assert.StartsWith("[DEV INFO]", text);
            Assert.Single(Regex.Matches(text, @"\[DEV INFO\]"));
            // Lines are expected to end with a bare \n and to have their format arguments filled
            // in.
            Assert.EndsWith("first 1\nsecond\n", text);
            Assert.False(File.Exists(unused));
        }
    }
}
