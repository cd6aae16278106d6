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
    /// configuration file (appSettings, by setting name) with defaults, changed by SetConfig.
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

        public bool Set(ConfigSetting aSetting, object aValue)
        {
            prValues[aSetting] = aValue;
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
