namespace ActiveAreaCalibrator.Device
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Calls into the touch panel's vendor library. A setting is addressed by a parent and a child
    /// node; the flag passed with each setting call is handed to the library as it is.
    /// </summary>
    internal static class TouchScreen
    {
        private const string Library = "TouchScreen.dll";

        [DllImport(Library)]
        public static extern bool NW_AddDeviceModel(ref DeviceModel model);

        [DllImport(Library)]
        public static extern void NW_AddOnDeviceAddedCallback(DeviceAddedCallback callback);

        [DllImport(Library)]
        public static extern void NW_AddOnDeviceConnectedCallback(DeviceConnectedCallback callback);

        [DllImport(Library)]
        public static extern void NW_AddOnDeviceDisconnectedCallback(DeviceDisconnectedCallback callback);

        [DllImport(Library)]
        public static extern void NW_AddOnDeviceRemovedCallback(DeviceRemovedCallback callback);

        /// <summary>
        /// Reports each present device through the added callback.
        /// </summary>
        [DllImport(Library)]
        public static extern uint NW_GetNumberOfDevices();

        [DllImport(Library)]
        public static extern bool NW_IsConnected(uint deviceId);

        [DllImport(Library)]
        public static extern bool NW_ConnectToDeviceInstance(uint deviceId);

        [DllImport(Library)]
        public static extern bool NW_SetSetting16(uint deviceId, bool flag, ParentNode parent, ChildNode child, ushort value);

        [DllImport(Library)]
        public static extern bool NW_SetSetting32(uint deviceId, bool flag, ParentNode parent, ChildNode child, uint value);

        [DllImport(Library)]
        public static extern bool NW_SetSettingF(uint deviceId, bool flag, ParentNode parent, ChildNode child, float value);

        [DllImport(Library)]
        public static extern bool NW_GetSetting16(uint deviceId, bool flag, ParentNode parent, ChildNode child, out ushort value);

        [DllImport(Library)]
        public static extern bool NW_GetSetting32(uint deviceId, bool flag, ParentNode parent, ChildNode child, out uint value);

        [DllImport(Library)]
        public static extern bool NW_GetSettingF(uint deviceId, bool flag, ParentNode parent, ChildNode child, out float value);

        /// <summary>
        /// Stores the settings written since the last commit in the panel.
        /// </summary>
        [DllImport(Library)]
        public static extern bool NW_CommitSettings(uint deviceId, bool flag);
    }
}
