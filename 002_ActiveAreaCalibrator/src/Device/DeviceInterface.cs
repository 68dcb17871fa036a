namespace ActiveAreaCalibrator.Device
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The HID interface part of a <see cref="DeviceModel"/>, for the device or its driver.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DeviceInterface
    {
        // HID usage
        public ushort Usage;

        // HID usage page
        public ushort UsagePage;

        // First byte of every report written to the interface
        public byte WriteHeader;
    }
}
