using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using OpenTK.Input;

namespace GeneralAlgorithmPlatform.Win32
{
    #region Initialization Structures

    /// <summary>
    /// Enumeration of HID usage page codes with their
    /// corresponding meaning.
    /// </summary>
    public enum HidUsage : ushort
    {
        Undefined = 0x00,     // Undefined
        Pointer = 0x01,       // Pointer
        Mouse = 0x02,         // Mouse
        Joystick = 0x04,      // Joystick
        TouchScreen = 0x04,   // Touch Screen
        Gamepad = 0x05,       // Game Pad
        Keyboard = 0x06,      // Keyboard
        Keypad = 0x07,        // Keypad
        SystemControl = 0x80, // System Control
        Tablet = 0x80,        // Tablet
        Consumer = 0x0C       // Consumer
    }

    /// <summary>
    /// HID usage page numbers, cast from the page's code (0x0D is the digitizer page).
    /// </summary>
    public enum HidUsagePage : ushort
    {
    }

    /// <summary>
    /// One entry of a raw input registration: which device usages to listen to and the window
    /// that receives WM_INPUT.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RawInputDevice
    {
        public HidUsagePage UsagePage;
        public HidUsage Usage;
        public RawInputDeviceFlags Flags;
        public IntPtr Target;
    }

    /// <summary>
    /// The header that precedes every raw input report.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Rawinputheader
    {
        public uint dwType;
        public uint dwSize;
        public IntPtr hDevice;
        public IntPtr wParam;
    }

    /// <summary>
    /// The HID part of a digitizer's raw input: the report size and count, then the report
    /// itself (its id, two contacts and the number of contacts in the frame).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct RawHybridDigitizer
    {
        public uint dwSizeHid;
        public uint dwCount;
        public byte reportId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public RawTouch[] touch;
        public byte touchCount;
    }

    /// <summary>
    /// Pack=1 removes padding, so the record is exactly 10 bytes and maps onto a packed report:
    /// tipSwitch at 0, id at 1, x at 2, y at 4, width at 6, height at 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct RawTouch
    {
        /// <summary>
        /// Field order and widths fix the byte offsets, so reordering or widening any field shifts
        /// every field after it.
        /// </summary>
        public byte tipSwitch;
        public byte id;
        public ushort x;
        public ushort y;
        public ushort width;
        public ushort height;
    }
    /// <summary>
    /// The header must stay first, since the digitizer payload is read from the bytes that follow
    /// it.
    /// </summary>
    public struct HybridDigitizerData
    {
        public Rawinputheader header;
        public RawHybridDigitizer rawDigitizer;
    }

    /// <summary>
    /// Declared as uint because the codes exceed int's positive range in intent and are passed as
    /// the unsigned command argument of the raw input device query.
    /// </summary>
    public enum RawInputDeviceInfo : uint
    {
        RIDI_DEVICENAME = 0x20000007,// The return value is the number of TCHAR characters in the device name string (including the trailing null terminator).
        RIDI_DEVICEINFO = 0x2000000b, //The return value is a RID_DEVICE_INFO structure describing the device.
        /// <summary>
        /// Unlike the other codes, this one has no RIDI_ prefix.
        /// </summary>
        PREPARSEDDATA = 0x20000005 //  The return value is the size, in bytes, of the pData buffer.
    };

    #endregion

    #region Touch Structures (Windows 7)

    /// <summary>
    /// Contains information about a single touch contact.
    /// Used by the GetTouchInputInfo function.
    /// </summary>
    public struct TOUCHINPUT
    {
        /// <summary>
        /// Horizontal coordinate of the contact,
        /// relative to the top-left corner of the
        /// target display.
        /// </summary>
        public int x;
        /// <summary>
        /// Vertical coordinate of the contact,
        /// relative to the top-left corner of the
        /// target display.
        /// </summary>
        public int y;
        /// <summary>
        /// The handle to the touch device. Touch software
        /// and hardware vendors can use this member
        /// to supply additional information about the
        /// contact to their applications.
        /// </summary>
        public IntPtr hSource;
        /// <summary>
        /// The touch contact ID. This member is used
        /// to track the movement of individual
        /// contacts.
        /// </summary>
        public int dwID;
        /// <summary>
        /// Flags that specify whether the touch
        /// event is a TOUCHEVENTF_DOWN, TOUCHEVENTF_UP,
        /// or TOUCHEVENTF_MOVE message, and whether
        /// or not the event is a primary contact or
        /// coalesced or a palm contact.
        /// </summary>
        public int dwFlags;
        /// <summary>
        /// A bitmask that specifies which optional
        /// members (cxContact and cyContact) are valid.
        /// </summary>
        public int dwMask;
        /// <summary>
        /// The time stamp for the event, in milliseconds.
        /// </summary>
        public int dwTime;
        /// <summary>
        /// An additional data item associated with the
        /// contact.
        /// </summary>
        public IntPtr dwExtraInfo;
        /// <summary>
        /// The X axis contact area, in hundredths of
        /// a pixel in physical screen units.
        /// </summary>
        public int cxContact;
        /// <summary>
        /// The Y axis contact area, in hundredths of
        /// a pixel in physical screen units.
        /// </summary>
        public int cyContact;
    }

    #endregion

    #region Enums

    /// <summary>
    /// Compared against the message number in a window procedure to pick out raw input messages.
    /// </summary>
    public static class WindowMessage
    {
        /// <summary>
        /// Windows posts this message only to windows registered for raw input from the matching
        /// device usages.
        /// </summary>
        public const int WM_INPUT = 0x00FF;
    }

    [Flags]
    public enum RawInputDeviceFlags : uint
    {
        RIDEV_INPUTSINK = 0x00000100,
        RIDEV_DEVNOTIFY = 0x00002000
    }

    #endregion
}
