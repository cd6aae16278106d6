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
            Read(ConfigSetting.LastUserScheme, "");
            Read(ConfigSetting.LoggingEnabled, false);
            Read(ConfigSetting.SaveImages, SaveImages.SaveNone);
            Read(ConfigSetting.SaveImagesLocation, "");
            Read(ConfigSetting.LastSaveImagesIndex, 0);
            Read(ConfigSetting.SaveImagesEncoding, ImageEncoding.PNG);
        }

        /// <summary> The setting's value in the file, of its default's type, else the default. </summary>
        private void Read(ConfigSetting aSetting, object aDefault)
        {
            string lValue = ConfigurationManager.AppSettings[aSetting.ToString()];
            if (string.IsNullOrEmpty(lValue))
            {
                prValues[aSetting] = aDefault;
            }
            else if (aDefault is Enum)
            {
                prValues[aSetting] = Enum.Parse(aDefault.GetType(), lValue);
            }
            else
            {
                prValues[aSetting] = Convert.ChangeType(lValue, aDefault.GetType());
            }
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
