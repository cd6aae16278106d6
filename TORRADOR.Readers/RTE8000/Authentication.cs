using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;

namespace RTE8000
{
	/// <summary>
	/// Callback called by RTE8000DLL when active authentication results become available
	/// </summary>
	/// <remarks>
	/// <para>This callback is in addition to those suppied in the call to RTE8000_Initialise. This callback is
	/// supplied with authentication specific data. If this callback is supplied as NULL, the RTE8000DLL uses the
	/// callback supplied in the call to RTE8000_Initialise
	/// </para>
	/// </remarks>
	/// <param name="aDataItem">The type of data passed in this callback</param>
	/// <param name="aSnippet1">The Bitmap for a single authentication snippet</param>
	/// <param name="aThresh1">The threshold string for this snippet.</param>
	/// <param name="aSnippet2">The Bitmap for a single authentication snippet</param>
	/// <param name="aThresh2">The threshold string for this snippet.</param>
	public delegate void RTE8000AuthImagesCallback(RTE8000AuthDataType aDataItem, Bitmap aSnippet1, string aThresh1, Bitmap aSnippet2, string aThresh2);

	/// <summary>
	/// Callback called by RTE8000DLL when auth errors are returned
	/// </summary>
	/// <remarks>
	/// <para>This callback is in addition to those suppied in the call to RTE8000_Initialise. This callback is
	/// supplied with authentication specific data. If this callback is supplied as NULL, the RTE8000DLL uses the
	/// callback supplied in the call to RTE8000_Initialise
	/// </para>
	/// </remarks>
	/// <param name="aResultType">The result type being passed in this callback</param>
	/// <param name="aResult">The error string</param>
	public delegate void RTE8000AuthResultsCallback(RTE8000AuthResult aResultType, string aResult);

	public class Authentication
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void AuthResultsCallbackInternal(IntPtr aParam, RTE8000AuthResult aResultType, [MarshalAs(UnmanagedType.LPStr)] string aResult);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void ImageCallbackTranslatorInternal(IntPtr aParam, RTE8000AuthDataType aDataItem,
							 IntPtr aSnippet1Buffer, int aSnippet1Len, 
							 [MarshalAs(UnmanagedType.LPStr)] string aThresh1,
							 IntPtr aSnippet2Buffer, int aSnippet2Len, 
							 [MarshalAs(UnmanagedType.LPStr)] string aThresh2);

		private RTE8000AuthImagesCallback prImageCallback;
		private RTE8000AuthResultsCallback prResultsCallback;

		// Keep these references to stop the GC destroying the function
		private ImageCallbackTranslatorInternal prImageCallbackInternal;
		private AuthResultsCallbackInternal prResultsCallbackInternal;


		[DllImport("RTE8000HighLevelAPI.Dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "RTE8000_SetAuthenticationCallbacks")]
		private static extern RTE8000ErrorCode SetCallbacks(ImageCallbackTranslatorInternal aImagesCallback, AuthResultsCallbackInternal aResultsCallback);

		public Authentication(RTE8000AuthImagesCallback aImagesCallback, RTE8000AuthResultsCallback aResultsCallback)
		{
			prImageCallback = aImagesCallback;
			prResultsCallback = aResultsCallback;
			prImageCallbackInternal = new ImageCallbackTranslatorInternal(this.ImageCallbackTranslator);
			prResultsCallbackInternal = new AuthResultsCallbackInternal(this.ResultsCallbackTranslator);

			SetCallbacks(prImageCallbackInternal, prResultsCallbackInternal);
		}
        public void Shutdown()
        {
            SetCallbacks(null, null);
            prImageCallback = null;
            prResultsCallback = null;
            prImageCallbackInternal = null;
            prResultsCallbackInternal = null;
        }
		private void ImageCallbackTranslator(IntPtr aParam, RTE8000AuthDataType aDataItem, IntPtr aSnippet1Buffer, int aSnippet1Len, [MarshalAs(UnmanagedType.LPStr)] string aThresh1,
							IntPtr aSnippet2Buffer, int aSnippet2Len, [MarshalAs(UnmanagedType.LPStr)] string aThresh2)
		{
            try
            {
                if (prImageCallback != null)
                {
                    Bitmap snippet1 = null;
                    byte[] buffer;
                    Stream mapStream;
                    if (aSnippet1Len > 0)
                    {
                        buffer = new byte[aSnippet1Len];
                        Marshal.Copy(aSnippet1Buffer, buffer, 0, aSnippet1Len);
                        mapStream = new MemoryStream();
                        mapStream.Write(buffer, 0, aSnippet1Len);
                        mapStream.Seek(0, SeekOrigin.Begin);
                        snippet1 = new Bitmap(mapStream);
                    }

                    Bitmap snippet2 = null;
                    if (aSnippet2Len > 0)
                    {
                        buffer = new byte[aSnippet2Len];
                        Marshal.Copy(aSnippet2Buffer, buffer, 0, aSnippet2Len);
                        mapStream = new MemoryStream();
                        mapStream.Write(buffer, 0, aSnippet2Len);
                        mapStream.Seek(0, SeekOrigin.Begin);
                        snippet2 = new Bitmap(mapStream);
                    }
                    prImageCallback(aDataItem, snippet1, aThresh1, snippet2, aThresh2);
                }
            }
            catch (Exception)
            {
 
            }
		}

		private void ResultsCallbackTranslator(IntPtr aParam, RTE8000AuthResult aResultType, [MarshalAs(UnmanagedType.LPStr)] string aResult)
		{
			if (prResultsCallback != null)
			{
				prResultsCallback(aResultType, aResult);
			}
		}


	}
}
