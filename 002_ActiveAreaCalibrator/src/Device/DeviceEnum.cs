namespace ActiveAreaCalibrator.Device
{
    #region deviece event callback
    public delegate void DeviceRemovedCallback(uint deviceId);
    public delegate void DeviceAddedCallback(uint deviceId);
    public delegate void DeviceConnectedCallback(uint deviceId);
    public delegate void DeviceDisconnectedCallback(uint deviceId);
    #endregion

    /// <summary>
    /// Parent nodes group settings; a setting is addressed by a parent node together with a child
    /// node.
    /// </summary>
    public enum ParentNode
    {
        PN_My = 1,
        PN_Panel = 2,
        PN_CAM0 = 3,
        PN_CAM1 = 4,
        PN_CAM2 = 5,
        PN_CAM3 = 6,
        PN_Calibration = 7,
        /// <summary>
        /// The value jumps from 7 to 15, so values cannot be treated as consecutive.
        /// </summary>
        PN_ID = 15,
    };

    public enum ChildNode
    {
        CN_SerialNumber = 0x01,
        CN_ModelNumber = 0x02,    
        /// <summary>
        /// For example, revision 2 and build 5 give (2 &lt;&lt; 8) + 5 = 517.
        /// </summary>
        CN_Revision_Build = 0x07,      // The concate(syscon)revision <<8 + (syscon)build byte integer
        
        /// <summary>
        /// The From and To values alternate X then Y for points 0 to 3, so each coordinate is the
        /// point index times 2 added to the base of its group.
        /// </summary>
        CN_From0X = 0x2b,      //  target point X0 on screen
        CN_From0Y = 0x2c,      //  target point Y0 on screen
        CN_From1X = 0x2d,      //  target point X1 on screen
        CN_From1Y = 0x2e,      //  target point Y1 on screen
        CN_From2X = 0x2f,      //  target point X2 on screen
        CN_From2Y = 0x30,      //  target point Y2 on screen
        CN_From3X = 0x31,      //  target point X3 on screen
        CN_From3Y = 0x32,      //  target point Y3 on screen

        CN_To0X = 0x33,      //  calibration result point X0 on screen an executor calculated
        CN_To0Y = 0x34,      //  calibration result point Y0 on screen an executor calculated
        CN_To1X = 0x35,      //  calibration result point X1 on screen an executor calculated
        CN_To1Y = 0x36,      //  calibration result point Y1 on screen an executor calculated
        CN_To2X = 0x37,      //  calibration result point X2 on screen an executor calculated
        CN_To2Y = 0x38,      //  calibration result point Y2 on screen an executor calculated
        CN_To3X = 0x39,      //  calibration result point X3 on screen an executor calculated
        CN_To3Y = 0x3a,     //  calibration result point Y3 on screen an executor calculated

        CN_ReportMode = 0x5f,
        CN_VersionMajor = 0x6f,      // uniterrupted ordinal Syscon firmware + uC firmware + Touch firmware
        CN_VersionMinor = 0x70,      // uniterrupted ordinal Syscon firmware + uC firmware + Touch firmware
        /// <summary>
        /// These values sit below CN_From0X, so the declaration order does not follow the numeric
        /// order.
        /// </summary>
        CN_X = 0x12,                 // Logic X
        CN_Y = 0x13,                 // Logic y
        CN_ActiveAreaX = 0x80,       // the x ABS max for active area.
        CN_ActiveAreaY = 0x81,       // the y ABS max for active area.

        CN_ActiveOffsetX = 0x82,      // Offset active area X
        CN_ActiveOffsetY = 0x83,      // Offset active area Y
    }
}
