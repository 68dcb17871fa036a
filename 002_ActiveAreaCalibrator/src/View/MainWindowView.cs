/*
 * Once the window has a Win32 handle, it hooks its message procedure and registers for raw input
 * from devices on HID usage page 0x0D, including while the window is in the background. On each
 * WM_INPUT it copies the raw packet into a managed array and maps it onto HybridDigitizerData. It
 * then publishes the result through DigitizerEvent.Instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using ActiveAreaCalibrator.Event;
using GeneralAlgorithmPlatform.Win32;

namespace ActiveAreaCalibrator.View
{
    /// <summary>
    ///     Interaction logic for MainWindowView.xaml
    /// </summary>
    public partial class MainWindowView : Window
    {
        public MainWindowView()
        {
            InitializeComponent();

            // The hook and the registration need an HWND, which exists only after
            // SourceInitialized, not yet in the constructor.
            SourceInitialized += OnSourceInitialized;
        }

        private void OnSourceInitialized(object sender, EventArgs e)
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            var parentSource = HwndSource.FromHwnd(hwnd);
            parentSource.AddHook(WndProc);

            RegisterDigitizerRawInputDevice(hwnd);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case (int) WindowMessage.WM_INPUT:
                    var rawInputTransferred = 0;
                    // With a zero buffer pointer this call only writes the packet size into
                    // rawInputTransferred, which sizes the allocation for the second call that
                    // fills it.
                    User32.GetRawInputData(lParam, DataCommand.RID_INPUT, IntPtr.Zero, ref rawInputTransferred,
                        Marshal.SizeOf(typeof(Rawinputheader)));

                    var ptr = Marshal.AllocHGlobal(rawInputTransferred);
                    User32.GetRawInputData(lParam, DataCommand.RID_INPUT, ptr, ref rawInputTransferred,
                        Marshal.SizeOf(typeof(Rawinputheader)));

                    var bytes = new byte[rawInputTransferred];
                    Marshal.Copy(ptr, bytes, 0, rawInputTransferred);

                    // We have to release the located memory:
                    Marshal.FreeHGlobal(ptr);

                    // Pin the 'bytes' array to a block of memory:
                    var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);

                    // The structure is read from the start of the packet, so the raw input header
                    // and device payload must match the HybridDigitizerData layout.
                    var digitizer = (HybridDigitizerData) Marshal.PtrToStructure(handle.AddrOfPinnedObject(),
                        typeof(HybridDigitizerData));
                    handle.Free();

                    DigitizerEvent.Instance.Publish(digitizer);
                    break;
            }

            // handled is never set, so WPF handles every message, WM_INPUT too, and passes it on to
            // the default procedure itself.
            return IntPtr.Zero;
        }

        private void RegisterDigitizerRawInputDevice(IntPtr hwnd)
        {
            var rid = new RawInputDevice[1];

            rid[0].Usage = HidUsage.Undefined;
            // RIDEV_INPUTSINK delivers input when the window is not in the foreground, and
            // RIDEV_DEVNOTIFY asks for device arrival and removal notices.
            rid[0].Flags = RawInputDeviceFlags.RIDEV_DEVNOTIFY | RawInputDeviceFlags.RIDEV_INPUTSINK;
            rid[0].Target = hwnd;
            rid[0].UsagePage = (HidUsagePage) 0x0D;

            User32.RegisterRawInputDevices(rid, 1, (uint) Marshal.SizeOf(rid[0]));
        }
    }
}
