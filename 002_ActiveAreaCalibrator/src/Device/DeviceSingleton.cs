/*
 * Tracks one current touchscreen device through TouchScreen callbacks and reads or writes its
 * settings. Initialize loads the device database and registers four callbacks: added devices get
 * connected, the connected callback makes a device current, and disconnect or remove clears it.
 * DeviceId is static state shared by the callbacks and the instance members. LoadSettings then
 * caches model, firmware, panel and camera values from the current device. SetSetting writes
 * single values, and CommitSettings is a separate call.
 */
namespace ActiveAreaCalibrator.Device
{
    using System;
    using System.Windows;
    using ActiveAreaCalibrator.Event;
    using GeneralAlgorithmPlatform.Win32;

    /// <summary>
    /// The device sigleton class.
    /// </summary>
    internal sealed class DeviceSingleton
    {
        /// <summary>
        /// 0xFFFFFFFF marks "no current device"; DeviceValid compares DeviceId against it, and each
        /// SetSetting overload returns false while it is set.
        /// </summary>
        private const uint InvalidDeviceId = 0xFFFFFFFF;
        /// <summary>
        /// Fixed logical coordinate size returned by LogicalActiveWidth and LogicalActiveHeight; it
        /// is never read from the device.
        /// </summary>
        private const int _logicalActiveWidth = 32768;
        private const int _logicalActiveHeight = 32768;

        private static readonly DeviceSingleton _instance = new DeviceSingleton();
        /// <summary>
        /// Unlike the cached values below, this is static so the static callbacks can set it. It
        /// starts invalid until a connected callback arrives.
        /// </summary>
        private static uint _deviceId = InvalidDeviceId;

        private uint _modelNumber = 0;
        private string _firmwareVersion;
        private ushort _screenWidth = 0;
        private ushort _screenHeight = 0;
        private ushort _activeAreaWidth = 0;
        private ushort _activeAreaHeight = 0;
        private ushort _activeAreaHorizontalOffset = 0;
        private ushort _activeAreaVerticalOffset = 0;
        private Point _cameraPosition0;
        private Point _cameraPosition1;
        private Point _cameraPosition2;
        private Point _cameraPosition3;

        /// <summary>
        /// Each callback is kept in a static readonly field, so the same delegate object handed to
        /// TouchScreen in Initialize stays reachable for the life of the process.
        /// </summary>
        private static readonly DeviceAddedCallback deviceAddedCallback = OnDeviceAdded;
        private static readonly DeviceConnectedCallback deviceConnectedCallback = OnDeviceConnected;
        private static readonly DeviceDisconnectedCallback deviceDisconnectedCallback = OnDeviceDisconnected;
        private static readonly DeviceRemovedCallback deviceRemovedCallback = OnDeviceRemoved;

        private static void OnDeviceAdded(uint deviceId)
        {
            // Added devices are connected here; DeviceId changes only in the connected callback.
            if (!TouchScreen.NW_IsConnected(deviceId))
            {
                TouchScreen.NW_ConnectToDeviceInstance(deviceId);
            }
        }

        private static void OnDeviceConnected(uint deviceId)
        {
            // The most recently connected device becomes current and replaces any earlier one.
            DeviceId = deviceId;
            Event.DeviceConnectionEvent.Instance.Publish(deviceId);
        }

        /// <summary>
        /// Publishes the ID that was disconnected. If it was the current device, DeviceId is
        /// already invalid; another connected device stays current.
        /// </summary>
        private static void OnDeviceDisconnected(uint deviceId)
        {
            if (DeviceId == deviceId)
            {
                DeviceId = InvalidDeviceId;
            }
            // This is published for every disconnected ID, whether or not it was current, so
            // subscribers must compare the ID themselves.
            Event.DeviceDisconnectionEvent.Instance.Publish(deviceId);
        }

        private static void OnDeviceRemoved(uint deviceId)
        {
            // Removal clears the current ID the same way disconnection does, but publishes no
            // event.
            if (DeviceId == deviceId)
            {
                DeviceId = InvalidDeviceId;
            }
        }

        public void Initialize()
        {
            // The result of the database load is discarded, so the callbacks are registered even
            // when connections.xml failed to load.
            DeviceConnection.LoadVidPidDatabase();

            TouchScreen.NW_AddOnDeviceAddedCallback(deviceAddedCallback);
            TouchScreen.NW_AddOnDeviceConnectedCallback(deviceConnectedCallback);
            TouchScreen.NW_AddOnDeviceDisconnectedCallback(deviceDisconnectedCallback);
            TouchScreen.NW_AddOnDeviceRemovedCallback(deviceRemovedCallback);
            // Called last, after all four callbacks are registered; its return value is discarded.
            TouchScreen.NW_GetNumberOfDevices();
        }

        public bool LoadSettings()
        {
            // With no current device nothing is read, and the cached properties keep their
            // previous values.
            if (!this.DeviceValid)
            {
                return false;
            }

            // Each read uses the current DeviceId. Only the device check can make this method
            // return false, because the results of the reads are not inspected.
            this.UpdateModel(DeviceId);
            this.UpdateFirmwareVersion(DeviceId);
            this.UpdateScreenInfo(DeviceId);
            this.UpdateCameraPosition(DeviceId);

            return true;
        }

        /// <summary>
        /// Writes four From and four To corner points through the float overload. Corners 0 to 3
        /// are (1300,4100), (31467,4100), (31467,28667) and (1300,28667). Each x pair and each y
        /// pair sums to 32767, so the rectangle is centred at 16383.5 on both axes. The To points
        /// repeat the From points exactly. The method returns true even when there is no device and
        /// every write returns false, and nothing is committed here.
        /// </summary>
        public bool LoadDefaultCalibrationSettings()
        {
            // From
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_From0X, 1300f);
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_From0Y, 4100f);
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_From1X, 31467f);
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_From1Y, 4100f);
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_From2X, 31467f);
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_From2Y, 28667f);
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_From3X, 1300f);
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_From3Y, 28667f);

            // To
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_To0X, 1300f);
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_To0Y, 4100f);
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_To1X, 31467f);
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_To1Y, 4100f);
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_To2X, 31467f);
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_To2Y, 28667f);
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_To3X, 1300f);
            this.SetSetting(ParentNode.PN_Calibration, ChildNode.CN_To3Y, 28667f);

            return true;
        }

        /// <summary>
        /// The overload is chosen by the static type of value: ushort goes to NW_SetSetting16, uint
        /// to NW_SetSetting32 and float to NW_SetSettingF. An int constant within ushort range,
        /// such as 5, binds here; 70000 binds to the uint overload; an int variable that is not
        /// constant matches only the float overload.
        /// </summary>
        public bool SetSetting(ParentNode parent, ChildNode child, ushort value)
        {
            if (!this.DeviceValid)
            {
                return false;
            }

            return TouchScreen.NW_SetSetting16(DeviceId, false, parent, child, value);
        }

        public bool SetSetting(ParentNode parent, ChildNode child, uint value)
        {
            if (!this.DeviceValid)
            {
                return false;
            }

            return TouchScreen.NW_SetSetting32(DeviceId, false, parent, child, value);
        }

        public bool SetSetting(ParentNode parent, ChildNode child, float value)
        {
            if (!this.DeviceValid)
            {
                return false;
            }

            return TouchScreen.NW_SetSettingF(DeviceId, false, parent, child, value);
        }

        public bool CommitSettings()
        {
            // Unlike the setters there is no DeviceValid check, so the stored DeviceId is passed
            // even when it is InvalidDeviceId.
            return TouchScreen.NW_CommitSettings(DeviceId, false);
        }

        public static DeviceSingleton Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// A public setter on shared static state; the connect, disconnect and remove callbacks all
        /// write it.
        /// </summary>
        public static uint DeviceId
        {
            get
            {
                return _deviceId;
            }

            set
            {
                _deviceId = value;
            }
        }

        public bool DeviceValid
        {
            get
            {
                // The static field is read on every call, so the result reflects any callbacks
                // that have run since the last check.
                return !(DeviceId == InvalidDeviceId);
            }
        }

        public uint ModelNumber
        {
            get
            {
                return _modelNumber;
            }

            private set
            {
                _modelNumber = value;
            }
        }

        public string FirmwareVersion
        {
            get
            {
                return _firmwareVersion;
            }

            private set
            {
                _firmwareVersion = value;
            }
        }

        public int LogicalActiveWidth
        {
            get
            {
                return _logicalActiveWidth;
            }
        }

        public int LogicalActiveHeight
        {
            get
            {
                return _logicalActiveHeight;
            }
        }

        public ushort ScreenWidth
        {
            get
            {
                return _screenWidth;
            }

            private set
            {
                _screenWidth = value;
            }
        }

        public ushort ScreenHeight
        {
            get
            {
                return _screenHeight;
            }

            private set
            {
                _screenHeight = value;
            }
        }

        public ushort ActiveAreaWidth
        {
            get
            {
                return _activeAreaWidth;
            }

            private set
            {
                _activeAreaWidth = value;
            }
        }

        public ushort ActiveAreaHeight
        {
            get
            {
                return _activeAreaHeight;
            }

            private set
            {
                _activeAreaHeight = value;
            }
        }

        public ushort ActiveAreaHorizontalOffset
        {
            get
            {
                return _activeAreaHorizontalOffset;
            }

            private set
            {
                _activeAreaHorizontalOffset = value;
            }
        }

        public ushort ActiveAreaVerticalOffset
        {
            get
            {
                return _activeAreaVerticalOffset;
            }

            private set
            {
                _activeAreaVerticalOffset = value;
            }
        }

        /// <summary>
        /// The camera positions have public setters, but LoadSettings overwrites all four with
        /// values read from the device.
        /// </summary>
        public Point CameraPosition0
        {
            get
            {
                return _cameraPosition0;
            }

            set
            {
                _cameraPosition0 = value;
            }
        }

        public Point CameraPosition1
        {
            get
            {
                return _cameraPosition1;
            }

            set
            {
                _cameraPosition1 = value;
            }
        }

        public Point CameraPosition2
        {
            get
            {
                return _cameraPosition2;
            }

            set
            {
                _cameraPosition2 = value;
            }
        }

        public Point CameraPosition3
        {
            get
            {
                return _cameraPosition3;
            }

            set
            {
                _cameraPosition3 = value;
            }
        }

        private void UpdateModel(uint deviceId)
        {
            uint modelNumber;
            // The setting reads fill out parameters and their results are not checked, so whatever
            // the out value holds is cached.
            TouchScreen.NW_GetSetting32(deviceId, false, ParentNode.PN_ID, ChildNode.CN_ModelNumber, out modelNumber);
            ModelNumber = modelNumber;
        }

        private void UpdateFirmwareVersion(uint deviceId)
        {
            uint fw1, fw2, fw3;
            TouchScreen.NW_GetSetting32(deviceId, false, ParentNode.PN_ID, ChildNode.CN_VersionMajor, out fw1);
            TouchScreen.NW_GetSetting32(deviceId, false, ParentNode.PN_ID, ChildNode.CN_VersionMinor, out fw2);
            TouchScreen.NW_GetSetting32(deviceId, false, ParentNode.PN_ID, ChildNode.CN_Revision_Build, out fw3);
            // Major, minor and revision/build are joined with dots, so 2, 1 and 15 give "2.1.15".
            FirmwareVersion = String.Format("{0}.{1}.{2}", fw1, fw2, fw3);
        }

        private void UpdateScreenInfo(uint deviceId)
        {
            // One local is reused for all six panel reads; each result is assigned to its property
            // before the next read overwrites it.
            ushort value;
            TouchScreen.NW_GetSetting16(deviceId, false, ParentNode.PN_Panel, ChildNode.CN_X, out value);
            ScreenWidth = value;
 
            TouchScreen.NW_GetSetting16(deviceId, false, ParentNode.PN_Panel, ChildNode.CN_Y, out value);
            ScreenHeight = value;

            TouchScreen.NW_GetSetting16(deviceId, false, ParentNode.PN_Panel, ChildNode.CN_ActiveAreaX, out value);
            ActiveAreaWidth = value;

            TouchScreen.NW_GetSetting16(deviceId, false, ParentNode.PN_Panel, ChildNode.CN_ActiveAreaY, out value);
            ActiveAreaHeight = value;

            TouchScreen.NW_GetSetting16(deviceId, false, ParentNode.PN_Panel, ChildNode.CN_ActiveOffsetX, out value);
            ActiveAreaHorizontalOffset = value;

            TouchScreen.NW_GetSetting16(deviceId, false, ParentNode.PN_Panel, ChildNode.CN_ActiveOffsetY, out value);
            ActiveAreaVerticalOffset = value;
        }

        private void UpdateCameraPosition(uint deviceId)
        {
            float value1, value2;
            TouchScreen.NW_GetSettingF(deviceId, false, ParentNode.PN_CAM0, ChildNode.CN_X, out value1);
            TouchScreen.NW_GetSettingF(deviceId, false, ParentNode.PN_CAM0, ChildNode.CN_Y, out value2);
            // Each camera's float X and Y widen to the double coordinates of a Point; CAM0 to CAM3
            // fill CameraPosition0 to CameraPosition3.
            CameraPosition0 = new Point(value1, value2);

            TouchScreen.NW_GetSettingF(deviceId, false, ParentNode.PN_CAM1, ChildNode.CN_X, out value1);
            TouchScreen.NW_GetSettingF(deviceId, false, ParentNode.PN_CAM1, ChildNode.CN_Y, out value2);
            CameraPosition1 = new Point(value1, value2);

            TouchScreen.NW_GetSettingF(deviceId, false, ParentNode.PN_CAM2, ChildNode.CN_X, out value1);
            TouchScreen.NW_GetSettingF(deviceId, false, ParentNode.PN_CAM2, ChildNode.CN_Y, out value2);
            CameraPosition2 = new Point(value1, value2);

            TouchScreen.NW_GetSettingF(deviceId, false, ParentNode.PN_CAM3, ChildNode.CN_X, out value1);
            TouchScreen.NW_GetSettingF(deviceId, false, ParentNode.PN_CAM3, ChildNode.CN_Y, out value2);
            CameraPosition3 = new Point(value1, value2);
        }
    }
}
