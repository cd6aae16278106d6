using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using ReaderExpoCore.Source;
using ReaderExpoCore.Source.Reader;
using ReaderExpoCore.Source.Utils;

namespace ReaderExpo
{
    /// <summary>
    /// The ConfigSetting values the core reads and writes, kept plainly: read from the program's
    /// configuration file (appSettings, by setting name) with defaults, changed by SetConfig and
    /// written back.
    /// </summary>
    public class ProgramSettings
    {
        private readonly Dictionary<ConfigSetting, object> prValues = new Dictionary<ConfigSetting, object>();

        public ProgramSettings()
        {
            Read(ConfigSetting.LastUserScheme, "", s => s);
            Read(ConfigSetting.LoggingEnabled, false, s => bool.Parse(s));
            Read(ConfigSetting.SaveImages, SaveImages.SaveNone, s => (SaveImages)Enum.Parse(typeof(SaveImages), s));
            Read(ConfigSetting.SaveImagesLocation, "", s => s);
            Read(ConfigSetting.LastSaveImagesIndex, 0, s => int.Parse(s));
            Read(ConfigSetting.SaveImagesEncoding, ImageEncoding.PNG, s => (ImageEncoding)Enum.Parse(typeof(ImageEncoding), s));
        }

        private void Read<T>(ConfigSetting aSetting, T aDefault, Func<string, T> aParse)
        {
            string lValue = ConfigurationManager.AppSettings[aSetting.ToString()];
            prValues[aSetting] = string.IsNullOrEmpty(lValue) ? aDefault : aParse(lValue);
        }

        public object Get(ConfigSetting aSetting)
        {
            return prValues[aSetting];
        }

        /// <summary> Keeps the value, and writes it to the configuration file for the next start. </summary>
        public bool Set(ConfigSetting aSetting, object aValue)
        {
            prValues[aSetting] = aValue;
            Configuration lConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            lConfig.AppSettings.Settings.Remove(aSetting.ToString());
            lConfig.AppSettings.Settings.Add(aSetting.ToString(), aValue.ToString());
            lConfig.Save(ConfigurationSaveMode.Modified);
            return true;
        }

        /// <summary> Where read data is saved: the setting, else Images under the reader's save area. </summary>
        public string SaveLocation
        {
            get
            {
                string lLocation = (string)Get(ConfigSetting.SaveImagesLocation);
                return lLocation.Length > 0 ? lLocation : Path.Combine(Utilities.GetSaveAreaLocation(), "Images");
            }
        }
    }
}
