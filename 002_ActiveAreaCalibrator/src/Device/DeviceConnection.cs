/*
 * Reads device descriptions from connections.xml in the current working directory. Each child of a
 * root element named connections becomes a DeviceModel, which is registered with TouchScreen and
 * kept in a static list. Each attribute that is present fills one field, and vid, pid, usage and
 * usagepage also switch on the matching filter. The whole load sits in one try, so any failure
 * ends it with false.
 */
namespace ActiveAreaCalibrator.Device
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;
    using GeneralAlgorithmPlatform.Win32;

    /// <summary>
    /// The device connection process.
    /// </summary>
    internal class DeviceConnection
    {
        /// <summary>
        /// Static and never cleared, so every call appends and a second load stores each entry
        /// twice.
        /// </summary>
        private static List<DeviceModel> models = new List<DeviceModel>();

        public static bool LoadVidPidDatabase()
        {
            try
            {
                var settings = new XmlReaderSettings();
                settings.IgnoreComments = true;

                XmlDocument doc = new XmlDocument();
                // The reader, and with it the file, is closed once the document is loaded.
                using (var reader = XmlReader.Create("connections.xml", settings))
                {
                    doc.Load(reader);
                }

                // On the document, SelectNodes("connections") matches only a root element of that
                // name; with any other root the loops do nothing and the method still returns
                // true.
                foreach (XmlNode parent in doc.SelectNodes("connections"))
                {
                    // The loop variable is typed XmlElement, so a child that is not an element,
                    // such as text, throws InvalidCastException and the catch turns that into
                    // false.
                    foreach (XmlElement child in parent.ChildNodes)
                    {
                        DeviceModel model = new DeviceModel();

                        if (child.HasAttribute("name"))
                        {
                            model.Name = child.GetAttribute("name");
                        }

                        if (child.HasAttribute("model"))
                        {
                            model.Model = uint.Parse(child.GetAttribute("model"));
                        }

                        if (child.HasAttribute("protocol"))
                        {
                            model.ProtocolVersion = uint.Parse(child.GetAttribute("protocol"));
                        }

                        if (child.HasAttribute("vid"))
                        {
                            model.EnableFilter(DeviceModel.Filter.VendorId);
                            // Substring(2) drops the first two characters before hex parsing, so
                            // vid="0x1234" gives 4660; pid and usagepage work the same way, while
                            // usage, model, protocol and writeheader are parsed as decimal.
                            model.VendorId = uint.Parse(child.GetAttribute("vid").Substring(2), NumberStyles.HexNumber);
                        }

                        if (child.HasAttribute("pid"))
                        {
                            model.EnableFilter(DeviceModel.Filter.ProductId);
                            model.ProductId = uint.Parse(child.GetAttribute("pid").Substring(2), NumberStyles.HexNumber);
                        }

                        if (child.HasAttribute("usage"))
                        {
                            model.EnableFilter(DeviceModel.Filter.Usage);
                            model.Device.Usage = ushort.Parse(child.GetAttribute("usage"));
                        }

                        if (child.HasAttribute("usagepage"))
                        {
                            model.EnableFilter(DeviceModel.Filter.UsagePage);
                            model.Device.UsagePage = ushort.Parse(child.GetAttribute("usagepage").Substring(2), NumberStyles.HexNumber);
                        }

                        if (child.HasAttribute("writeheader"))
                        {
                            model.Device.WriteHeader = byte.Parse(child.GetAttribute("writeheader"));
                        }

                        // Because model is passed by ref, whatever the call writes into the struct
                        // is in the copy added to models; if a later element fails, the earlier
                        // ones stay registered and listed.
                        TouchScreen.NW_AddDeviceModel(ref model);

                        models.Add(model);
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
