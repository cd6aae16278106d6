using System;
using System.Windows.Forms;

namespace ReaderExpoCore.Source
{
    #region CONFIG SETTING READ WRITE CALLBACK

    /// <summary> Delegate for reading user configuration settings. </summary>
    /// <param name="aConfigSetting"> The configuration setting to retrieve. </param>
    /// <returns> The setting object. </returns>
    public delegate Object GetConfigCallback( ConfigSetting aConfigSetting );

    /// <summary> Delegate for writing user configuration settings.</summary>
    /// <param name="aConfigSetting"> The configuration setting to change. </param>
    /// <param name="aObjectData"> The data to write. </param>
    /// <returns> True if the write was successful. </returns>
    public delegate bool SetConfigCallback( ConfigSetting aConfigSetting,
                                            Object aObjectData );
    #endregion

    #region INIT CALLBACK

    
    /// <summary> A callback for initialisation of certain things.</summary>
    public delegate void InitCallback( );
    
    /// <summary> A callback for informing anything subscribed when a new
    /// scheme has been initialised by the core.</summary>
    /// <param name="schemeName"> The name of the scheme added</param>
    public delegate void SchemeInitCallback( string schemeName );


    #endregion

    #region CONFIGURATION SETTINGS

    /// <summary> The configuration settings used to tell commands what the
    /// configuration settings are and for use in GetConfigCallback and
    /// SetConfigCallback. </summary>
    public enum ConfigSetting
    {
        /// <summary>
        /// The name of the last scheme set by the user.
        /// </summary>
        LastUserScheme,
        /// <summary>
        /// True if logging should be enabled.
        /// </summary>
        LoggingEnabled,
        /// <summary>
        /// True if images should be saved.
        /// </summary>
        SaveImages,
        /// <summary>
        /// The location to save images to if images are to be saved.
        /// </summary>
        SaveImagesLocation,
        /// <summary>
        /// The last save index for the images.
        /// </summary>
        LastSaveImagesIndex,
        /// <summary>
        /// The SIV ImageCodec friendly value of the encodings to save images as.
        /// </summary>
        SaveImagesEncoding,
    }
    #endregion

}
