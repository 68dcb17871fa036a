// Replacement for the Ini.IO library's IniFile, which no registry here serves: the calls that the
// calibrator makes, with the reading and writing of the INI text handed to the served
// ini-parser-netstandard package. On Windows the original library can take its place.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using IniParser;
using IniParser.Model;

namespace Ini.IO
{
    public class IniFile
    {
        private readonly string path;
        private readonly IniData data;

        /// <summary>
        /// Reads the file once; a missing file starts empty and is created by Flush.
        /// </summary>
        public IniFile(string path)
        {
            this.path = path;
            data = File.Exists(path) ? new FileIniDataParser().ReadFile(path) : new IniData();
        }

        /// <summary>
        /// A missing section or key gives defaultValue; a value is converted to T with the
        /// invariant culture.
        /// </summary>
        public T GetValue<T>(string section, string key, T defaultValue)
        {
            var keys = data[section];
            var text = keys != null ? keys[key] : null;
            return text == null ? defaultValue : (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Kept in memory until Flush.
        /// </summary>
        public void SetValue(string section, string key, object value)
        {
            data.Sections.AddSection(section);
            data[section][key] = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public void Flush()
        {
            new FileIniDataParser().WriteFile(path, data, new UTF8Encoding(false));
        }
    }
}
