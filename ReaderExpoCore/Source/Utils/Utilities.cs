/*
 * Static helpers: finding a method's caller on the stack, turning an image byte buffer into a
 * Bitmap with a JPEG 2000 conversion path, checking a type's base-class chain, and looking up
 * localised strings. Localised lookups use a resource manager and culture stored once through
 * SetResourceManager. On the Mono runtime the folder methods read locations from the reader
 * settings; otherwise they fall back to a fixed folder under the common application data folder.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.IO;

namespace ReaderExpoCore.Source.Utils
{
    public static class Utilities
    {
        private static ResourceManager prResourceMgr;
        private static CultureInfo prCulture;

        public static MethodBase PeekCallingMethod(MethodBase aCurrentMethod)
        {
            // A new StackTrace starts at this method, so frame 0 is PeekCallingMethod itself. If A
            // calls B and B passes its own MethodBase, the frames run PeekCallingMethod, B, A; the
            // match is at index 1, so A is returned.
            StackTrace lStackTrace = new StackTrace();
            StackFrame[] lStackFrames = lStackTrace.GetFrames();

            // Look for the current subroutine in this list of stack frames, and...
            int lCurrentMethodOffset = -1;
            for (int i = 0; i < lStackFrames.Length; i++)
            {
                if (lStackFrames[i].GetMethod() == aCurrentMethod)
                {
                    lCurrentMethodOffset = i;
                    break;
                }
            }

            // If we found the offset and there's another one after it...
            if (lCurrentMethodOffset >= 0
                && lCurrentMethodOffset + 1 < lStackFrames.Length)
            {
                // Return the method that called the current subroutine
                return lStackFrames[lCurrentMethodOffset + 1].GetMethod();
            }
            else
            {
                return null;
            }
        }

        public static Bitmap ConvertBitmap(byte[] aInputBuffer)
        {
            // A buffer shorter than eight bytes throws in the test below and lands in the outer
            // catch. So does any data that Bitmap cannot load on the plain path. That catch tries
            // the JPEG 2000 conversion, and null is returned when every route fails.
            try
            {
                // Check the first 8 bytes for the signature for JPEG 2000 file header.
                // 0x0000000C 6A502020 0D0A870A 
                if (aInputBuffer[0] == 0x00 &&
                    aInputBuffer[1] == 0x00 &&
                    aInputBuffer[2] == 0x00 &&
                    aInputBuffer[3] == 0x0C &&
                    aInputBuffer[4] == 0x6A &&
                    aInputBuffer[5] == 0x50 &&
                    aInputBuffer[6] == 0x20 &&
                    aInputBuffer[7] == 0x20)
                {
                    byte[] lTargetFormatData = null;
                    TORRADOR.Readers.Modules.Imaging.ConvertFormat(TORRADOR.Readers.FullPage.ImageFormats.RTE_JPEG2000, aInputBuffer, out lTargetFormatData);
                    if (lTargetFormatData != null)
                    {
                        try
                        {
                            // The stream is left open because a Bitmap built from a stream needs
                            // that stream for as long as the bitmap exists.
                            Stream lStream = new MemoryStream();
                            lStream.Write(lTargetFormatData, 0, lTargetFormatData.Length);
                            lStream.Seek(0, SeekOrigin.Begin);

                            return new Bitmap(lStream);
                        }
                        catch (Exception ex)
                        {
                            ErrorManager.Instance.FireError(MessageLevel.MinorError, "Unable to convert image to bitmap from JPEG2000.", ex);
                        }
                    }
                    else
                    {
                        ErrorManager.Instance.FireError(MessageLevel.MinorError, "Unable to convert image to a useable format.", null);
                    }
                }
                else
                {
                    Stream lStream = new MemoryStream();
                    lStream.Write(aInputBuffer, 0, aInputBuffer.Length);
                    lStream.Seek(0, SeekOrigin.Begin);
                    return new Bitmap(lStream);
                }
            }
            catch (Exception ex)
            {
                // Reached whenever the signature test or the plain load throws. The conversion
                // path from above is repeated whatever the buffer holds.
                ErrorManager.Instance.FireError(MessageLevel.Warning, "Image from Reader SDK was sent in JPEG200 format, attempting to convert to a bitmap.", ex);

                byte[] lTargetFormatData = null;
                TORRADOR.Readers.Modules.Imaging.ConvertFormat(TORRADOR.Readers.FullPage.ImageFormats.RTE_JPEG2000, aInputBuffer, out lTargetFormatData);
                if (lTargetFormatData != null)
                {
                    try
                    {
                        Stream lStream = new MemoryStream();
                        lStream.Write(lTargetFormatData, 0, lTargetFormatData.Length);
                        lStream.Seek(0, SeekOrigin.Begin);

                        return new Bitmap(lStream);
                    }
                    catch (Exception ex2)
                    {
                        ErrorManager.Instance.FireError(MessageLevel.MinorError, "Unable to convert image to bitmap from JPEG2000.", ex2);
                    }
                }
                else
                {
                    ErrorManager.Instance.FireError(MessageLevel.MinorError, "Unable to convert image to a useable format.", null);
                }
            }

            return null;
        }

        public static bool IsTypeOfBaseClass(Type aSubject, Type aBaseClass)
        {
            // Walks from aSubject itself up through BaseType, so a type counts as its own base:
            // with C deriving from B and B from A, the walk for (C, A) visits C, B, A and returns
            // true. Object is never tested, so typeof(object) as aBaseClass gives false.
            // aSubject's chain must reach object, which an interface's does not.
            Type lWorking = aSubject;
            bool lFoundBase = false;
            while (lWorking != typeof(object))
            {
                if (lWorking == aBaseClass)
                {
                    lFoundBase = true;
                    break;
                }
                lWorking = lWorking.BaseType;
            }

            return lFoundBase;
        }

        public static void SetResourceManager(ResourceManager aResourceMgr, CultureInfo aCulture)
        {
            // Stored for the whole process. GetLocalisedString does no null check, so this must
            // run before any lookup; HasResourceManager reports whether it has.
            prResourceMgr = aResourceMgr;
            prCulture = aCulture;
        }

        public static bool HasResourceManager()
        {
            return (prResourceMgr != null && prCulture != null);
        }

        public static string GetLocalisedString(string aLocalisedStringRef)
        {
            // ResourceManager.GetString returns null for a key the resources do not contain.
            return prResourceMgr.GetString(aLocalisedStringRef, prCulture);
        }

        public static string GetConfigAreaLocation()
        {
            // Type.GetType finds Mono.Runtime only when running on Mono. The config folder from
            // the settings is returned as given and is not created.
            if (Type.GetType("Mono.Runtime") != null)
            {
                TORRADOR.Readers.FullPage.ReaderSettings lSettings;
                TORRADOR.Readers.FullPage.Reader.GetSettings(out lSettings);

                return lSettings.puCfgDir;
            }
            return GetOldSaveAreaLocation();
        }

        public static string GetLogAreaLocation()
        {
            if (Type.GetType("Mono.Runtime") != null)
            {
                TORRADOR.Readers.FullPage.ReaderSettings lSettings;
                TORRADOR.Readers.FullPage.Reader.GetSettings(out lSettings);

                string lLogDir = lSettings.puLogDir;
                // When the log folder setting is missing, the current directory is used, so the
                // ReaderExpo subfolder is made there.
                if (lLogDir == null)
                {
                    lLogDir = ".";
                }
                string lReaderExpoLogDir = Path.Combine(lLogDir, "ReaderExpo");
                if (!Directory.Exists(lReaderExpoLogDir))
                {
                    Directory.CreateDirectory(lReaderExpoLogDir);
                }
                return lReaderExpoLogDir;
            }
            return GetOldSaveAreaLocation();
        }

        public static string GetSaveAreaLocation()
        {
            if (Type.GetType("Mono.Runtime") != null)
            {
                TORRADOR.Readers.FullPage.ReaderSettings lSettings;
                TORRADOR.Readers.FullPage.Reader.GetSettings(out lSettings);

                // Unlike the log folder, the data folder has no fallback: Path.Combine throws if
                // the setting is null.
                string lDataDir = lSettings.puDataDir;
                string lReaderExpoDataDir = Path.Combine(lDataDir, "ReaderExpo");
                if (!Directory.Exists(lReaderExpoDataDir))
                {
                    Directory.CreateDirectory(lReaderExpoDataDir);
                }

                return lReaderExpoDataDir;
            }
            return GetOldSaveAreaLocation();
        }

        // if we are not using Mono API then return previous behaviour
        public static string GetOldSaveAreaLocation()
        {
            string lCommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // The fixed relative path uses backslash separators with a trailing one, and
            // CreateDirectory also makes any missing parent folder. The same path is built again
            // for the return value.
            string lBasePath = Path.Combine(lCommonAppData, "PELDERIO\\ReaderExpo\\");
            if (!Directory.Exists(lBasePath))
            {
                Directory.CreateDirectory(lBasePath);
            }

            return Path.Combine(lCommonAppData, "PELDERIO\\ReaderExpo\\");
        }
    }
}
