using System;
using System.Runtime.InteropServices;

namespace GeneralAlgorithmPlatform.Win32
{
    public static class User32
    {
        [DllImport("user32.dll", EntryPoint = "GetDC")]
        public static extern IntPtr GetDeviceContextHandle(IntPtr hWnd);

        /// <summary>
        /// With a null buffer only the needed size is written into size.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetRawInputData(IntPtr rawInput, DataCommand command, IntPtr data, ref int size, int headerSize);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool RegisterRawInputDevices(RawInputDevice[] devices, uint numberOfDevices, uint size);
    }
}
