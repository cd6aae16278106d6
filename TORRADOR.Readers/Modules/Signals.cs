using System;
using System.Runtime.InteropServices;
using TORRADOR.Readers.FullPage;
using TORRADOR.Readers.Interop;

namespace TORRADOR.Readers.Modules
{
    /// <summary>
	/// Our LED interface functions.
	/// </summary>
	public class Signals
	{
		/// <summary>
		/// The only function that must be called before any other signal/sound/LED 
		/// function can be called.  Sets up the GPIO ports for us to use on the
		/// BGR.  May only be called ONCE!
		/// </summary>
		/// <param name="aFileLocations">
		/// String containing all the SYND formatted filenames and paths 
		/// relating to all media used during generation of a page.
		/// </param>    
		/// <param name="aWavFileLocation">
		/// String containing the WAV formatted filenames and paths 
		/// relating to the media used to playback the sounds related 
		/// to a page during generation.
		/// </param> 
		/// <returns></returns>
		public static ErrorCode Initialise(string aFileLocations, string aWavFileLocation)
		{
            ErrorCode retVal = ErrorCode.NO_ERROR_OCCURRED;

            GCHandle pinnedLocations = Marshaller.CreatePinnedAnsiString(aFileLocations);
            GCHandle pinnedWavLocation = Marshaller.CreatePinnedAnsiString(aWavFileLocation);

            try
            {
                retVal = LowLevelAPI.SignalInitialise(pinnedLocations.AddrOfPinnedObject(), pinnedWavLocation.AddrOfPinnedObject());
            }
            finally
            {
                Marshaller.FreeGCHandles(pinnedLocations, pinnedWavLocation);
            }

			return retVal;
		}

		/// <summary>
		/// Shuts down the signal/sound/LED functions.
		/// </summary>
		/// <returns></returns>
		public static ErrorCode Shutdown()
		{
			return LowLevelAPI.SignalShutdown();
		}

		/// <summary>
		/// Returns whether Initialise has been called successfully.
		/// </summary>
		/// <returns></returns>
		public static bool IsInitialised()
		{
			return LowLevelAPI.IsSignalInitialised();
		}

		/// <summary>
		/// Signal the event on both LED and Sound.
		/// </summary>
		/// <param name="aSoundSettings">
		/// A structure containing the settings to be used to accompany 
		/// the event (currently volume control).
		/// </param>    
		/// <param name="aEvent">The event to signal on.</param> 
		public static ErrorCode SignalEvent(SoundSettings aSoundSettings, Signal aEvent)
		{
			return LowLevelAPI.SignalEvent(ref aSoundSettings, aEvent);
		}

		/// <summary>
		/// Signal the event on LED only.
		/// </summary>
		/// <param name="aEvent">The event to signal on.</param> 
		public static ErrorCode LedEvent(Signal aEvent)
		{
			return LowLevelAPI.LedEvent(aEvent);			
		}

		/// <summary>
		/// Signal the event on Sound Only
		/// </summary>
		/// <param name="aSoundSettings">
		/// A structure containing the settings to be used to accompany 
		/// the event (currently volume control).
		/// </param>    
		/// <param name="aEvent">The event to sound.</param> 
		public static ErrorCode SoundEvent(SoundSettings aSoundSettings, Signal aEvent)
		{
			return LowLevelAPI.SoundEvent(ref aSoundSettings, aEvent);
		}

		/// <summary>
		/// Turn the device sound on or off (temporarily).
		/// </summary>
		/// <param name="aTurnOn">
		/// Set true for sound to be on, or false for sound to be off.</param>
		public static ErrorCode BGRSoundBuzzer(bool aTurnOn)
		{
			return LowLevelAPI.BGRSoundBuzzer(aTurnOn);
		}
	}
}
