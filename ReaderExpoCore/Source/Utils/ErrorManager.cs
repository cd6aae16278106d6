/*
 * Central reporting point for messages of every level. FireReaderError maps a reader error code to
 * a MessageLevel and passes it to FireError. FireError logs the message with any exception chain
 * or string detail, shows a one-time message box and ends the process for SeriousError, then
 * raises ErrorEvent with line breaks removed from the text. The instance is created on the first
 * read of Instance, and it holds the critical-error flag.
 */
using System;
using System.Collections.Generic;

using TORRADOR.Readers;
using System.Windows.Forms;

namespace ReaderExpoCore.Source.Utils
{
	public sealed class ErrorManager
	{
		private ErrorManager()
		{
			prHasCriticalError = false;
		}

		public static ErrorManager Instance
		{
			get
			{
				if (prInstance == null)
				{
					prInstance = new ErrorManager();
				}

				return prInstance;
			}
		}

		private ErrorEventHandler prErrorEventHandler;
		/// <summary>
		/// A plain get and set, so assigning replaces any handler already stored unless the caller
		/// combines delegates.
		/// </summary>
		public ErrorEventHandler ErrorEvent
		{
			get { return prErrorEventHandler; }
			set { prErrorEventHandler = value; }
		}

		private static ErrorManager prInstance;

		/// <summary>
		/// We only want critical errors to be shown once.
		/// No since closing the message box, the user may just spawn another error, so we need to make sure we quit straight away as we crash soon afterward.
		/// </summary>
		private bool prHasCriticalError;

		public void FireReaderError(ErrorCode aErrorCode, string aMessage)
		{
			// Codes not listed fall to MinorError; unknown errors and the parameter-related group
			// are SeriousError, which ends the application.
			switch (aErrorCode)
			{
				case ErrorCode.UNKNOWN_ERROR_OCCURRED:	//	= 1
					{
						FireError(MessageLevel.SeriousError, aMessage, aErrorCode);
					}
					break;


				case ErrorCode.ERROR_LOADING_DLL:	//	= 17
					{
						FireError(MessageLevel.MinorError, aMessage, aErrorCode);
					}
					break;


				case ErrorCode.ERROR_FEATURE_NOT_SUPPORTED:		//	= 3
				case ErrorCode.ERROR_PARAMETER_INVALID:			//	= 23
				case ErrorCode.ERROR_INVALID_PARAMETER_LENGTH:	//	= 194
				case ErrorCode.ERROR_PARAMETER_INCORRECT:			//	= 148
					{
						FireError(MessageLevel.SeriousError, aMessage, aErrorCode);
					}
					break;


				case ErrorCode.ERROR_DEVICE_SUSPENDED:				//	= 7
					{
						FireError(MessageLevel.Warning, aMessage, aErrorCode);
					}
					break;
				case ErrorCode.ERROR_DEVICE_WARNING:				//	= 195
					{
						FireError(MessageLevel.Warning, aMessage, aErrorCode);
					}
					break;

				default:
					{
						FireError(MessageLevel.MinorError, aMessage, aErrorCode);
					}
					break;

			}
		}


		public void FireInformation(string aMessage)
		{
			FireError(MessageLevel.Information, aMessage, null);
		}

		public void FireError(MessageLevel aMessageLevel, string aErrorMessage, object aExtraData)
		{
			// Logging comes first so the message is recorded even when the serious branch below
			// exits the process.
			LogError(aMessageLevel, aErrorMessage, aExtraData);

			if (aMessageLevel == MessageLevel.SeriousError)
			{
				// On the first serious error this call does not return; on later ones it returns
				// at once and the event below still fires.
				ShowCriticalErrorAndQuit(aErrorMessage, aExtraData);
			}
				
			string filteredMessage = "";

			// Line feed and carriage return are dropped, so the event gets single-line text while
			// the log keeps the original breaks.
			foreach (char aChar in aErrorMessage)
			{
				if (aChar == '\n')
				{
				}
				else
				if (aChar == '\r')
				{
				}
				else
				{
					filteredMessage += aChar;
				}
			}

			if (ErrorEvent != null)
			{
				ErrorEvent(new ErrorEventArgs
				{
					MessageLevel = aMessageLevel,
					ErrorMessage = filteredMessage,
					ExtraData = aExtraData
				});
			}
		}

		private void LogError(MessageLevel aMessageLevel, string aErrorMessage, object aExtraData)
		{
			String lLogMsg = aErrorMessage;
			// Extra data that is neither an Exception nor a String is left out of the log, though
			// it still reaches the event.
			if (aExtraData != null)
			{
				if (aExtraData is Exception)
				{
					lLogMsg = String.Format("{0}\n\t{1}", lLogMsg, ExtractInnerException(aExtraData as Exception));
				}
				else
				if (aExtraData is String)
				{
					lLogMsg = String.Format("{0}\n\t{1}", lLogMsg, aExtraData as String);
				}
			}

			LogManager.Instance.LogMessage(aMessageLevel, lLogMsg);
		}

		private string ExtractInnerException(Exception aException)
		{
			if (aException == null)
			{
				return "";
			}

			// Recursion follows the InnerException chain: A wrapping B yields A's message,
			// newline-tab, B's message, newline-tab, the last newline-tab coming from the empty
			// string returned at the null end.
			string lInnerMessage = ExtractInnerException(aException.InnerException);

			return String.Format("{0}\n\t{1}", aException.Message, lInnerMessage);
		}

		private void ShowCriticalErrorAndQuit(string aErrorMessage, object aExtraData)
		{
			if (prHasCriticalError)
			{
				return;
			}
			// The flag is set before the message box opens, so a serious error raised while it is
			// open returns here instead of showing a second box.
			prHasCriticalError = true;

			string criticalMessage = aErrorMessage;

			Exception lException = aExtraData as Exception;
			if (lException != null)
			{
				string stackTraceMessage = String.Format("Stack trace:\n{0}", lException.StackTrace);
				stackTraceMessage.Replace("\n", "\n\t");

				// With an exception, the shown text becomes the caller's message, a newline, then
				// the exception's own message.
				criticalMessage = String.Format("{0}{1}The following error was encountered: {2}",
					aErrorMessage,
					Environment.NewLine,
					lException.Message);
			}



			MessageBox.Show(
				String.Format("{0}\n\nThe application will now close.", criticalMessage),
				String.Format("{0} - {1}", "PELDERIO Reader Expo", "Critical Error"), 
				MessageBoxButtons.OK, 
				MessageBoxIcon.Error);

			// Exit code 1 ends the process once the box is closed.
			Environment.Exit(1);
		}

	}
}
