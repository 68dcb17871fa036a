using System;

namespace ActiveAreaCalibrator.Device
{
    using System.Runtime.InteropServices;
    using global::ActiveAreaCalibrator.Event;
    using GeneralAlgorithmPlatform.Win32;

    /// <summary>
    /// Device model description used to identify a HID device.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DeviceModel
    {
        // filter mask
        public uint nFilterMask;
                
        // Custom Name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string Name;

        // Model number
        public uint Model;
        
        // Protocol Major version
        public uint ProtocolVersion;

        // Bootloader version
        public uint BootloaderVersion;

        // Vendor Id
        public uint VendorId;

        // Product Id
        public uint ProductId;

        // Revision Id
        public uint VersionNumber;

        // Manufacturer
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string Manufacturer;
        
        // Product
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string Product;

        // Serial No
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
        public string SerialNo;

        // HID Device Structure
        public DeviceInterface Device;

        // HID Driver Structure
        public DeviceInterface Driver;

        /// <summary>
        /// Data structure filter flags. Controls which fields must match to identify a HID device
        /// </summary>
        [Flags]
        public enum Filter : uint
        {
            /// <summary>
            /// These are bit flags combined in nFilterMask; Clear is 0 and adds nothing.
            /// </summary>
            Clear              = 0x00000000,
            VendorId           = 0x00000001,
            ProductId          = 0x00000002,
            Version            = 0x00000004,
            Manufacturer       = 0x00000008,
            Product            = 0x00000010,
            SerialNo           = 0x00000020,
            Usage              = 0x00000040,
            UsagePage          = 0x00000080,
            DriverUsage        = 0x00000100,
            DriverUsagePage    = 0x00000200
        };

        /// <summary>
        /// Filter methods mutate the struct, so they must be called on a variable, not on a copy.
        /// </summary>
        public void EnableFilter(Filter filter)
        {
            nFilterMask |= (uint)filter;
        }

        public void DisableFilter(Filter filter)
        {
            nFilterMask &= ~(uint)filter;
        }
    }
}
