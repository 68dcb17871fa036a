using System;
using System.Runtime.InteropServices;

namespace Adjust_VirtualButton
{
    /// <summary>
    /// The panel half of Module1: the shared state, the worker that reads the panel's reports and
    /// the button adjustment calls that Form1 makes.
    /// </summary>
    internal partial class Module1
    {
        #region Panel protocol

        // The project's own report and command bytes; stubs/native/hidapi.c follows them.
        // Input report: [ReportIdButtonAdjust, point index (0 once the point is taken), progress
        // (32 when complete), run start flag].
        private const uint ReportLength = 8;
        private const byte ReportIdButtonAdjust = 0x02;
        // Output report: [CommandReportId, command, argument].
        private const uint CommandLength = 3;
        private const byte CommandReportId = 0x00;
        private const byte CommandSetPoint = 0x01;
        private const byte CommandStop = 0x02;

        #endregion

        #region Shared state

        internal static volatile int Thread_Finish;
        internal static IntPtr thread_handle;
        internal static volatile int IsRunStart;
        internal static volatile int current_point;
        internal static int have_set_device;
        internal static uint AdjustPtCount;
        internal static uint NowPointIndex;
        internal static volatile uint ButtonAdjustPos;
        internal static double PwmMax;
        internal static double ScreenScale;
        internal static IntPtr hid_device;

        #endregion

        #region Calibration layout

        /// <summary>
        /// Point coordinates are stored as x then y. The buffers hold the largest grid LayOutGrid
        /// lays out, 5 x 5 points in 4 x 4 cells.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal unsafe struct CAdjustInfo
        {
            public int _adjusttype;
            public int _width;
            public int _height;
            public int _whole_matrix_count;
            public int _matrix_row_count;
            public int _matrix_column_count;
            public int _matrix_count;
            public fixed int _adjust_point[50];
            public fixed int _tp[32];
            public fixed int _screen_point[50];
            public fixed int _standard_point[64];
            // 8 coefficients a cell; InitAdjustInfo clears 2048 bytes.
            public fixed float _coeffs[512];
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct tagPOINT
        {
            public int x;
            public int y;
        }

        #endregion

        #region Worker

        /// <summary>
        /// Kept in a field so that the delegate outlives the native thread that calls it.
        /// </summary>
        private static readonly ThreadProc readReports = ReadReports;

        /// <summary>
        /// Starts the worker that reads the panel's reports until StopReadThread signals
        /// Thread_Finish. Returns -1 when the thread can't be made.
        /// </summary>
        internal static int StartReadThread()
        {
            uint threadId;
            Thread_Finish = 0;
            thread_handle = CreateThread(IntPtr.Zero, UIntPtr.Zero, readReports, IntPtr.Zero, 0, out threadId);
            return thread_handle == IntPtr.Zero ? -1 : 0;
        }

        /// <summary>
        /// Stores what each report gives; a failed read waits a little before the next.
        /// </summary>
        private static unsafe uint ReadReports(IntPtr parameter)
        {
            byte* report = stackalloc byte[(int)ReportLength];
            while (Thread_Finish == 0)
            {
                int length = hid_read_timeout(hid_device, report, ReportLength, 100);
                if (length < 0)
                {
                    Sleep(10);
                }
                else if (length >= 4 && report[0] == ReportIdButtonAdjust)
                {
                    ButtonAdjustPos = report[1];
                    current_point = report[2];
                    IsRunStart = report[3];
                }
            }
            return 0;
        }

        private static unsafe int WriteCommand(byte command, byte argument)
        {
            byte* data = stackalloc byte[(int)CommandLength];
            data[0] = CommandReportId;
            data[1] = command;
            data[2] = argument;
            return hid_write(hid_device, data, CommandLength);
        }

        #endregion

        #region Button adjustment

        /// <summary>
        /// Opens the panel. Returns 1 with the device set, 0 when there is no panel.
        /// </summary>
        internal static int StartButtonAdjust()
        {
            hid_device = hid_open_Japan();
            if (hid_device == IntPtr.Zero)
                return 0;
            have_set_device = 1;
            return 1;
        }

        /// <summary>
        /// Tells the panel which one-based point is next. Returns uint.MaxValue when no device is
        /// set.
        /// </summary>
        internal static uint SetButtonAdjustCurrentIndex(uint ptIndex)
        {
            if (have_set_device == 0)
                return uint.MaxValue;
            ButtonAdjustPos = ptIndex;
            WriteCommand(CommandSetPoint, (byte)ptIndex);
            return ptIndex;
        }

        /// <summary>
        /// Stops the worker, tells the panel to stop and closes it. Returns 0 when there is no
        /// device or the panel does not take the stop.
        /// </summary>
        internal static int StopButtonAdjust()
        {
            if (have_set_device == 0)
                return 0;
            StopReadThread();
            int written = WriteCommand(CommandStop, 0);
            CloseDevice();
            have_set_device = 0;
            return written < 0 ? 0 : 1;
        }

        #endregion
    }
}
