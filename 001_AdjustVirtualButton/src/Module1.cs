/*
 * Runs a touch-calibration tool: Main sets up Windows Forms, optionally applies a UI culture, and
 * hands control to Form1. The class also binds native calls in kernel32, user32, msvcrt and
 * hidapi. Its status methods read shared static fields such as have_set_device, current_point,
 * IsRunStart and AdjustPtCount. The grid code works on a CAdjustInfo structure: LayOutGrid chooses
 * grid dimensions from a point count and then derives cell centres, screen targets and cell
 * bounds. BoardToScreen finds the nearest cell centre and applies that cell's eight coefficients.
 * StopReadThread and close_hid_device release the reader thread and the device handle.
 */
using System;

using System.Threading;
using System.Globalization;

using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Adjust_VirtualButton
{
    internal partial class Module1
    {
        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void Sleep(uint milliseconds);

        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int CloseHandle(IntPtr handle);

        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern uint WaitForSingleObject(IntPtr handle, uint milliseconds);

        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetThreadPriority(IntPtr thread, int priority);

        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateMutexW(IntPtr mutexAttributes, int initialOwner, string name);

        /// <summary>
        /// The delegate is marshalled as a stdcall function pointer for CreateThread. Any instance
        /// passed there must stay referenced for as long as the native thread can call it, because
        /// the marshalled pointer does not keep the delegate alive.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        internal delegate uint ThreadProc(IntPtr parameter);

        [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr CreateThread(IntPtr threadAttributes, UIntPtr stackSize, ThreadProc startAddress, IntPtr parameter, uint creationFlags, out uint threadId);

        [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetCursorPos(int x, int y);

        /// <summary>
        /// The count is in bytes, so sizes passed to memset and memcpy are byte counts, not element
        /// counts.
        /// </summary>
        [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void* memcpy(void* destination, void* source, uint count);

        [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void* memset(void* destination, int value, uint count);

        [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern double fabs(double value);

        [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int fflush(IntPtr stream);

        [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int fclose(IntPtr stream);

        [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern IntPtr fopen(string fileName, string mode);

        /// <summary>
        /// hidapi returns the number of bytes read, or -1 on error. With hid_read_timeout, a
        /// timeout of -1 blocks until data arrives.
        /// </summary>
        [DllImport("hidapi.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe int hid_read(IntPtr device, byte* data, uint length);

        [DllImport("hidapi.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe int hid_read_timeout(IntPtr device, byte* data, uint length, int milliseconds);

        [DllImport("hidapi.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe int hid_write(IntPtr device, byte* data, uint length);

        [DllImport("hidapi.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_exit();

        [DllImport("hidapi.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void hid_close(IntPtr device);

        [DllImport("hidapi.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr hid_open_Japan();

        /// <summary>
        /// The stop flag is set before the wait, and the wait has no time limit. If the thread
        /// never finishes, this call never returns. It always reports 0.
        /// </summary>
        internal static int StopReadThread()
        {
            Thread_Finish = 1;
            if (thread_handle != IntPtr.Zero)
            {
                // uint.MaxValue is the INFINITE timeout value for WaitForSingleObject.
                WaitForSingleObject(thread_handle, uint.MaxValue);
                CloseHandle(thread_handle);
                // Clearing the handle makes a second call skip the wait and the close, so calling
                // this twice is harmless.
                thread_handle = IntPtr.Zero;
            }
            return 0;
        }

        /// <summary>
        /// Any nonzero IsRunStart becomes 1, so callers only ever see 0 or 1.
        /// </summary>
        internal static int IsRunStarting()
        {
            return IsRunStart != 0 ? 1 : 0;
        }

        /// <summary>
        /// Reports 1 once current_point reaches 32 or more, and 0 below that.
        /// </summary>
        internal static int IsProgressComplete()
        {
            return current_point >= 32 ? 1 : 0;
        }

        internal static void CloseDevice() => close_hid_device();

        internal static int StartAdjust()
        {
            return 0;
        }

        internal static int StopAdjust()
        {
            return 0;
        }

        internal static uint SetAdjustCurrentIndex(uint ptIndex)
        {
            return ptIndex;
        }

        /// <summary>
        /// Returns uint.MaxValue while have_set_device is 0. Any other value, not only 1, yields
        /// the 0 or 1 progress flag.
        /// </summary>
        internal static uint GetAdjustCurrentIndexState()
        {
            return have_set_device == 0 ? uint.MaxValue : (uint)IsProgressComplete();
        }

        /// <summary>
        /// Only an exact value of 1 counts here. A have_set_device of 2 would make IsAdjusting
        /// return 0 while the index-state methods still report progress.
        /// </summary>
        internal static int IsAdjusting()
        {
            return have_set_device == 1 ? 1 : 0;
        }

        internal static uint SetAdjustType(uint ptCount)
        {
            return ptCount;
        }

        /// <summary>
        /// Reads the same AdjustPtCount that SetButtonAdjustType stores, which is 0 after a failed
        /// start.
        /// </summary>
        internal static uint GetAdjustType() => AdjustPtCount;

        /// <summary>
        /// This getter has a side effect. While a run is starting, each call resets ButtonAdjustPos
        /// to 0 before returning it.
        /// </summary>
        internal static uint GetButtonAdjustCurrentIndex()
        {
            if (have_set_device == 0)
                return uint.MaxValue;
            if (IsRunStarting() != 0)
                ButtonAdjustPos = 0U;
            return ButtonAdjustPos;
        }

        internal static int IsButtonAdjusting()
        {
            return have_set_device == 1 ? 1 : 0;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so StartReadThread is never called when StartButtonAdjust
        /// returns 0.
        /// </summary>
        internal static uint SetButtonAdjustType(uint ptCount)
        {
            // The point count is accepted only when StartButtonAdjust succeeds and StartReadThread
            // returns a non-negative value. Otherwise the count is cleared to 0, so callers can
            // compare the return value against the count they asked for.
            if (StartButtonAdjust() != 0 && StartReadThread() >= 0)
            {
                AdjustPtCount = ptCount;
                NowPointIndex = 0U;
            }
            else
                AdjustPtCount = 0U;
            return AdjustPtCount;
        }

        internal static uint GetButtonAdjustType() => AdjustPtCount;

        /// <summary>
        /// Behaves exactly like GetAdjustCurrentIndexState: uint.MaxValue with no device set,
        /// otherwise 0 or 1.
        /// </summary>
        internal static uint GetButtonAdjustCurrentIndexState()
        {
            return have_set_device == 0 ? uint.MaxValue : (uint)IsProgressComplete();
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread, which STAThread
        /// provides.
        /// </summary>
        [STAThread]
        internal static int Main(string[] args)
        {
            // Both calls must come before any window is created. SetCompatibleTextRenderingDefault
            // throws InvalidOperationException once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The first argument is read as a culture name. An unknown name throws, the catch
            // swallows it, and the default UI culture stays in place.
            if (args.Length >= 1)
            {
                try
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(args[0]);
                }
                catch (Exception)
                {
                }
            }
            // Run blocks until Form1 closes, so the exit code 0 is returned only after the UI
            // ends.
            Application.Run(new Form1());
            return 0;
        }

        /// <summary>
        /// Accepts only whole exponents and computes them by repeated squaring in IntegerPower.
        /// </summary>
        internal static double pow(double _X, int _Y)
        {
            return IntegerPower(_X, _Y);
        }

        /// <summary>
        /// PwmMax + 2.0 forces floating-point division. For example, a PwmMax of 4094 gives 65536 /
        /// 4096 = 16.
        /// </summary>
        internal static void InitScreenScale() => ScreenScale = 65536.0 / (PwmMax + 2.0);

        /// <summary>
        /// Zeroes the layout and the point buffers, then rebuilds the layout through LayOutGrid.
        /// Because _adjusttype is 0 at that point, LayOutGrid always takes its failure path and
        /// leaves an empty layout.
        /// </summary>
        internal static unsafe CAdjustInfo* InitAdjustInfo(CAdjustInfo* _this)
        {
            _this->_adjusttype = 0;
            _this->_width = 0;
            _this->_height = 0;
            _this->_whole_matrix_count = 0;
            _this->_matrix_row_count = 0;
            _this->_matrix_column_count = 0;
            memset(_this->_adjust_point, 0, 64U);
            memset(_this->_tp, 0, 64U);
            memset(_this->_screen_point, 0, 64U);
            // _coeffs holds floats, so 2048 bytes clears 512 of them, enough for 64 cells of eight
            // coefficients each.
            memset(_this->_coeffs, 0, 2048U);
            LayOutGrid(_this);
            return _this;
        }

        internal static unsafe void FreeAdjustInfo(CAdjustInfo* _this)
        {
        }

        /// <summary>
        /// For a 16-point layout, 3 columns times 3 rows gives 9 cells.
        /// </summary>
        internal static unsafe void UpdateMatrixCount(CAdjustInfo* _this) => _this->_matrix_count = _this->_matrix_column_count * _this->_matrix_row_count;

        internal static unsafe int LayOutGrid(CAdjustInfo* _this)
        {
            // Subtracting 4 maps point counts 4, 6, 9, 12, 16, 20 and 25 to cases 0 through 21. In
            // every case width times height equals the point count, and cells are one fewer than
            // points in each direction. For example, 12 points selects case 8: width 3 and height
            // 4 give 2 columns and 3 rows of cells.
            switch (_this->_adjusttype - 4)
            {
                case 0:
                    _this->_width = 2;
                    _this->_height = 2;
                    _this->_matrix_column_count = 1;
                    _this->_matrix_row_count = 1;
                    break;
                case 2:
                    _this->_width = 2;
                    _this->_height = 3;
                    _this->_matrix_column_count = 1;
                    _this->_matrix_row_count = 2;
                    break;
                case 5:
                    _this->_width = 3;
                    _this->_height = 3;
                    _this->_matrix_column_count = 2;
                    _this->_matrix_row_count = 2;
                    break;
                case 8:
                    _this->_width = 3;
                    _this->_height = 4;
                    _this->_matrix_column_count = 2;
                    _this->_matrix_row_count = 3;
                    break;
                case 12:
                    _this->_width = 4;
                    _this->_height = 4;
                    _this->_matrix_column_count = 3;
                    _this->_matrix_row_count = 3;
                    break;
                case 16:
                    _this->_width = 4;
                    _this->_height = 5;
                    _this->_matrix_column_count = 3;
                    _this->_matrix_row_count = 4;
                    break;
                case 21:
                    _this->_width = 5;
                    _this->_height = 5;
                    _this->_matrix_column_count = 4;
                    _this->_matrix_row_count = 4;
                    break;
                // Any other count zeroes the dimensions and clears _adjusttype, so a failed layout
                // cannot leave a half-valid grid. It returns -1 without deriving centres, screen
                // points or bounds.
                default:
                    _this->_width = 0;
                    _this->_height = 0;
                    _this->_matrix_column_count = 0;
                    _this->_matrix_row_count = 0;
                    _this->_adjusttype = 0;
                    return -1;
            }
            // The order matters here. UpdateMatrixCount must set _matrix_count before anything
            // reads it. UpdateCellCentres and UpdateCellBounds both read _adjust_point, and
            // UpdateScreenPoints reads ScreenScale, so InitScreenScale must already have run or
            // the screen points come out wrong.
            UpdateMatrixCount(_this);
            UpdateCellCentres(_this);
            UpdateScreenPoints(_this);
            UpdateCellBounds(_this);
            return 0;
        }

        /// <summary>
        /// Stores the requested count and then lays out the grid. On an unsupported count,
        /// _adjusttype ends up back at 0.
        /// </summary>
        internal static unsafe int LayOutGrid(CAdjustInfo* _this, int adjustPoints)
        {
            _this->_adjusttype = adjustPoints;
            return LayOutGrid(_this);
        }

        /// <summary>
        /// Points are stored row-major as pairs, so point p uses elements p*2 and p*2+1. Each cell
        /// centre is the integer average of its four corners, truncated toward zero. For example,
        /// with width 3 the cell at row 1, column 0 averages points 3, 4, 6 and 7.
        /// </summary>
        internal static unsafe void UpdateCellCentres(CAdjustInfo* _this)
        {
            for (int index1 = 0; index1 < _this->_matrix_row_count; ++index1)
            {
                for (int index2 = 0; index2 < _this->_matrix_column_count; ++index2)
                {
                    int cell = index1 * _this->_matrix_column_count + index2;
                    int topLeft = index1 * _this->_width + index2;
                    int bottomLeft = (index1 + 1) * _this->_width + index2;
                    _this->_tp[cell * 2] = (_this->_adjust_point[topLeft * 2] + _this->_adjust_point[(topLeft + 1) * 2] + _this->_adjust_point[bottomLeft * 2] + _this->_adjust_point[(bottomLeft + 1) * 2]) / 4;
                    _this->_tp[cell * 2 + 1] = (_this->_adjust_point[topLeft * 2 + 1] + _this->_adjust_point[(topLeft + 1) * 2 + 1] + _this->_adjust_point[bottomLeft * 2 + 1] + _this->_adjust_point[(bottomLeft + 1) * 2 + 1]) / 4;
                }
            }
        }

        /// <summary>
        /// Each cell gets four values: [0] and [2] are the top-left point's two coordinates, and
        /// [1] and [3] are the bottom-right point's. The first coordinate follows the row index and
        /// the second follows the column index, matching UpdateScreenPoints.
        /// </summary>
        internal static unsafe void UpdateCellBounds(CAdjustInfo* _this)
        {
            int index1;
            for (index1 = 0; index1 < _this->_matrix_row_count; ++index1)
            {
                for (int index2 = 0; index2 < _this->_matrix_column_count; ++index2)
                {
                    int cell = index1 * _this->_matrix_column_count + index2;
                    int topLeft = index1 * _this->_width + index2;
                    int bottomRight = (index1 + 1) * _this->_width + index2 + 1;
                    _this->_standard_point[cell * 4] = _this->_adjust_point[topLeft * 2];
                    _this->_standard_point[cell * 4 + 2] = _this->_adjust_point[topLeft * 2 + 1];
                    _this->_standard_point[cell * 4 + 1] = _this->_adjust_point[bottomRight * 2];
                    _this->_standard_point[cell * 4 + 3] = _this->_adjust_point[bottomRight * 2 + 1];
                }
            }
            // The first row's lower first-coordinate bound is replaced by 0, and the last row's
            // upper bound by 4096. The loop below does the same for the second coordinate in the
            // first and last columns. Measured points therefore do not limit the outer edges.
            for (index1 = 0; index1 < _this->_matrix_column_count; ++index1)
            {
                _this->_standard_point[index1 * 4] = 0;
                int lastRow = _this->_matrix_row_count - 1;
                _this->_standard_point[(lastRow * _this->_matrix_column_count + index1) * 4 + 1] = 4096;
            }
            for (index1 = 0; index1 < _this->_matrix_row_count; ++index1)
            {
                _this->_standard_point[(index1 * _this->_matrix_column_count) * 4 + 2] = 0;
                int lastColumn = _this->_matrix_column_count - 1;
                _this->_standard_point[(index1 * _this->_matrix_column_count + lastColumn) * 4 + 3] = 4096;
            }
        }

        /// <summary>
        /// Compares squared Euclidean distances to the cell centres in _tp. The strict comparison
        /// keeps the lowest index on ties. When _matrix_count is 0 or less, the result is 0.
        /// </summary>
        internal static unsafe int FindNearestCell(CAdjustInfo* _this, tagPOINT* pt)
        {
            int nearestDistance = int.MaxValue;
            int index = 0;
            for (int index1 = 0; index1 < _this->_matrix_count; ++index1)
            {
                int dx = pt->x - _this->_tp[index1 * 2];
                int dy = pt->y - _this->_tp[index1 * 2 + 1];
                int distance = dx * dx + dy * dy;
                if (nearestDistance > distance)
                {
                    nearestDistance = distance;
                    index = index1;
                }
            }
            return index;
        }

        /// <summary>
        /// Splits the cell index into row and column and returns corners in the order top-left,
        /// top-right, bottom-right, bottom-left. Each output array needs room for four ints. For
        /// example, with 2 columns and width 3, index 3 is row 1, column 1, whose corners are
        /// points 4, 5, 8 and 7.
        /// </summary>
        internal static unsafe void GetCellCorners(
          CAdjustInfo* _this,
          int index,
          int* arrScreenX,
          int* arrScreenY,
          int* arrRawX,
          int* arrRawY)
        {
            if (_this->_matrix_row_count == 0 || _this->_matrix_column_count == 0)
                return;
            int row = index / _this->_matrix_column_count;
            int column = index % _this->_matrix_column_count;
            int topLeft = row * _this->_width + column;
            int topRight = row * _this->_width + column + 1;
            int bottomRight = (row + 1) * _this->_width + column + 1;
            int bottomLeft = (row + 1) * _this->_width + column;
            arrScreenX[0] = _this->_screen_point[topLeft * 2];
            arrScreenX[1] = _this->_screen_point[topRight * 2];
            arrScreenX[2] = _this->_screen_point[bottomRight * 2];
            arrScreenX[3] = _this->_screen_point[bottomLeft * 2];
            arrScreenY[0] = _this->_screen_point[topLeft * 2 + 1];
            arrScreenY[1] = _this->_screen_point[topRight * 2 + 1];
            arrScreenY[2] = _this->_screen_point[bottomRight * 2 + 1];
            arrScreenY[3] = _this->_screen_point[bottomLeft * 2 + 1];
            arrRawX[0] = _this->_adjust_point[topLeft * 2];
            arrRawX[1] = _this->_adjust_point[topRight * 2];
            arrRawX[2] = _this->_adjust_point[bottomRight * 2];
            arrRawX[3] = _this->_adjust_point[bottomLeft * 2];
            arrRawY[0] = _this->_adjust_point[topLeft * 2 + 1];
            arrRawY[1] = _this->_adjust_point[topRight * 2 + 1];
            arrRawY[2] = _this->_adjust_point[bottomRight * 2 + 1];
            arrRawY[3] = _this->_adjust_point[bottomLeft * 2 + 1];
        }

        /// <summary>
        /// Each point maps to (index * step + 1) * ScreenScale, truncated to int. When PwmMax
        /// divides evenly, the last row gives (PwmMax + 1) * 65536 / (PwmMax + 2), just under
        /// 65536. The first row gives ScreenScale itself.
        /// </summary>
        internal static unsafe void UpdateScreenPoints(CAdjustInfo* _this)
        {
            // An empty grid skips the divisions entirely and leaves _screen_point untouched.
            if (_this->_matrix_row_count == 0 || _this->_matrix_column_count == 0)
                return;
            double rowStep = PwmMax / _this->_matrix_row_count;
            double columnStep = PwmMax / _this->_matrix_column_count;
            for (int index1 = 0; index1 < _this->_height; ++index1)
            {
                for (int index2 = 0; index2 < _this->_width; ++index2)
                {
                    int point = index1 * _this->_width + index2;
                    _this->_screen_point[point * 2] = (int)((index1 * rowStep + 1.0) * ScreenScale);
                    _this->_screen_point[point * 2 + 1] = (int)((index2 * columnStep + 1.0) * ScreenScale);
                }
            }
        }

        /// <summary>
        /// Copies an 8x8 row-major block of 64 doubles. Both buffers must hold at least that many.
        /// </summary>
        internal static unsafe void CopyMatrix(
          CAdjustInfo* _this,
          double* oldMatrix,
          double* newMatrix)
        {
            for (int index = 0; index <= 7; ++index)
            {
                for (int index2 = 0; index2 <= 7; ++index2)
                    newMatrix[index * 8 + index2] = oldMatrix[index * 8 + index2];
            }
        }

        /// <summary>
        /// Both outputs are zeroed first, so the early return below yields (0, 0). The nearest cell
        /// is chosen by Manhattan distance (the sum of absolute differences), unlike
        /// FindNearestCell, which uses squared distance. Ties again keep the lower index.
        /// </summary>
        internal static unsafe void BoardToScreen(
          CAdjustInfo* _this,
          tagPOINT* ptBoard,
          uint* gx,
          uint* gy)
        {
            *gx = 0;
            *gy = 0;
            double nearestDistance = _this->_tp[0] < ptBoard->x ? ptBoard->x - _this->_tp[0] : _this->_tp[0] - ptBoard->x;
            nearestDistance += _this->_tp[1] < ptBoard->y ? ptBoard->y - _this->_tp[1] : _this->_tp[1] - ptBoard->y;
            int nearest = 0;
            for (int cell = 1; cell < _this->_matrix_count; ++cell)
            {
                double distance = _this->_tp[cell * 2] < ptBoard->x ? ptBoard->x - _this->_tp[cell * 2] : _this->_tp[cell * 2] - ptBoard->x;
                distance += _this->_tp[cell * 2 + 1] < ptBoard->y ? ptBoard->y - _this->_tp[cell * 2 + 1] : _this->_tp[cell * 2 + 1] - ptBoard->y;
                if (distance < nearestDistance)
                {
                    nearest = cell;
                    nearestDistance = distance;
                }
            }
            // nearest is at most _matrix_count - 1 here, so this guard only matters when
            // _matrix_count is zero or negative.
            if (nearest >= _this->_matrix_count)
                return;
            // Each cell owns eight consecutive coefficients, c0 to c7. The result is (c0*x + c1*y
            // + c2) / (c6*x + c7*y + 1) for the first output, and the same with c3 to c5 for the
            // second. Each is rounded by adding 0.5 and truncating, then halved by the shift. For
            // example, c0 = 2 with the other coefficients 0 and x = 100 gives 200.5, which
            // truncates to 200 and shifts to 100.
            float* coeffs = _this->_coeffs + nearest * 8;
            double x = ptBoard->x;
            double y = ptBoard->y;
            *gx = (uint)((coeffs[0] * x + coeffs[1] * y + coeffs[2]) / (coeffs[6] * x + coeffs[7] * y + 1.0) + 0.5);
            *gx = *gx >> 1;
            *gy = (uint)((coeffs[3] * x + coeffs[4] * y + coeffs[5]) / (coeffs[6] * x + coeffs[7] * y + 1.0) + 0.5);
            *gy = *gy >> 1;
        }

        /// <summary>
        /// Squares the base once per exponent bit and multiplies it in when the bit is set. For 3^5
        /// (binary 101), d becomes 3, stays 3, then becomes 3 * 81 = 243. For int.MinValue the
        /// negation wraps, but the uint cast still gives 2^31.
        /// </summary>
        internal static double IntegerPower(double _X, int _Y)
        {
            uint exponent = _Y >= 0 ? (uint)_Y : (uint)-_Y;
            double d = 1.0;
            while (exponent != 0)
            {
                if ((exponent & 1) != 0)
                    d *= _X;
                exponent >>= 1;
                _X *= _X;
            }
            // A negative exponent returns the reciprocal, so pow(2, -2) is 0.25.
            return _Y >= 0 ? d : 1.0 / d;
        }

        /// <summary>
        /// Does nothing when no device is open. After closing the device, hid_exit releases
        /// hidapi's library-wide state. Clearing the handle makes CheckDeviceState report 0 and
        /// makes repeated calls harmless.
        /// </summary>
        internal static void close_hid_device()
        {
            if (hid_device == IntPtr.Zero)
                return;
            hid_close(hid_device);
            hid_exit();
            hid_device = IntPtr.Zero;
        }

        internal static int CheckDeviceState()
        {
            return hid_device != IntPtr.Zero ? 1 : 0;
        }

        internal static int Read_BoardAdjustResult()
        {
            return -1;
        }
    }
}
