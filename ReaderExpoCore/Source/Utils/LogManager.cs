/*
 * Appends timestamped, level-tagged lines to an application log file through one shared, lazily
 * created instance. Logging is off until SetEnabled(true) is called, and even then only messages
 * at or above LogLevel are written. Each LogMessage call opens the file, writes one line and
 * closes it again, so the path can change between calls and the file is not held open. Serious
 * errors get a stack trace of the calling frames appended before they are written.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Reflection;

namespace ReaderExpoCore.Source.Utils
{
    /// <summary>
    /// Class for logging messages/errors at runtime
    /// </summary>
    public sealed class LogManager
    {
        #region Members
        /// <summary>
        /// Instance - singleton pattern
        /// </summary>
        private static LogManager prInstance;

        /// <summary>
        /// Location of the log file
        /// </summary>
        private string prPath;

        /// <summary>
        /// Threshold for LogMessage, compared by the enum's underlying value; it starts at
        /// Information.
        /// </summary>
        private MessageLevel prLogLevel;

        /// <summary>
        /// Starts false, so every message is dropped until SetEnabled(true) is called.
        /// </summary>
        private bool prEnabled;
        #endregion

        #region Constructors
        
        /// <summary>
        /// Constructor
        /// </summary>
        private LogManager()
        {
            // The file sits under a fixed name in the folder returned by
            // Utilities.GetLogAreaLocation.
            prPath = System.IO.Path.Combine(Utilities.GetLogAreaLocation(), "ReaderExpo-App.log");
            prLogLevel = MessageLevel.Information;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Get the Log Manager instance
        /// </summary>
        public static LogManager Instance
        {
            get
            {
                // Created on first access; every later access returns the same instance with its
                // settings.
                if (prInstance == null)
                {
                    prInstance = new LogManager();
                }

                return prInstance;
            }
        }

        /// <summary>
        /// Get/Set the path to the log file
        /// </summary>
        public string Path
        {
            get
            {
                return prPath;
            }
            set
            {
                // A new path takes effect on the next message, because the file is reopened for
                // every write.
                prPath = value;
            }
        }

        /// <summary>
        /// Get/Set the Log Level
        /// </summary>
        public MessageLevel LogLevel
        {
            get
            {
                return prLogLevel;
            }

            set
            {
                prLogLevel = value;
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Log a message
        /// </summary>
        /// <param name="aLevel">Level of severity</param>
        /// <param name="aMessage">Message</param>
        public void LogMessage(MessageLevel aLevel, string aMessage)
        {
            // Both checks run before the file is touched, so disabled or below-threshold messages
            // cause no file access.
            if (prEnabled && aLevel >= LogLevel)
            {
                StreamWriter sw = null;
                bool opSuccess = true;
                
                // Open the log file for error logging
                // Create the file if it doesn't exist
                try
                {
                    // AppendText keeps the existing lines, while CreateText starts a new file.
                    if (File.Exists(Path))                    
                    {
                        sw = File.AppendText(Path);
                    }
                    else
                    {
                        sw = File.CreateText(Path);
                    }
                }
                catch (DirectoryNotFoundException)
                {
                    // A missing log folder drops the message without any error.
                    opSuccess = false;
                }
                
                
                // If the file has successfully opened then write a log message
                if (opSuccess)
                {
                    // Get the serious level for of the error.
                    // This is based on the DescriptionAttribute associated with the enum value
                    // Just set the description as the value if there is no description set for this enum value
                    FieldInfo field = aLevel.GetType().GetField(aLevel.ToString());
                    // The label comes from the DescriptionAttribute on the level's enum field when
                    // one is present, otherwise from the member name.
                    DescriptionAttribute[] attribs = 
                        (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    string levelStr;

                    if(attribs.Length > 0)
                    {
                        levelStr = attribs[0].Description;
                    }
                    else
                    {
                        levelStr = aLevel.ToString();
                    }

                    //If a serious error occurs, append the stack trace
                    if (aLevel == MessageLevel.SeriousError)
                    {
                        aMessage = AppendStackTrace(aMessage);
                    }

                    // Each line is laid out as short date, short time, " - ", level label, ": ",
                    // message, with date and time in the current culture's short formats.
                    string str = string.Format("{1} {2} - {0}: {3}", levelStr, DateTime.Now.ToShortDateString(),
                        DateTime.Now.ToShortTimeString(), aMessage);
                    //Write the message
                    sw.WriteLine(str);
                    // Closing flushes the writer and releases the file, so the next call can open
                    // it again.
                    sw.Close(); //Release the file lock
                }
            }

        }

        public void ClearLogFile()
        {
            // FileMode.Create empties an existing file or creates a new one, whatever the enabled
            // state or level.
            FileStream fs=new FileStream(Path, FileMode.Create);
            TextWriter tw = new StreamWriter(fs);
            tw.Write(string.Empty);
            tw.Close();
            fs.Close();
        }

        public void SetEnabled(bool aEnabled)
        {
            prEnabled = aEnabled;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Appends a stack trace to the log message
        /// </summary>
        /// <param name="aMessage">Message to be logged</param>
        /// <returns>Log message with stack trace</returns>
        private string AppendStackTrace(string aMessage)
        {

            // Adds a "Stack trace:" header line after the message; the frame lines follow it.
            aMessage = string.Format("{0}\n{1}\n", aMessage, "Stack trace:");
            //Extract a stack trace
            StackTrace stackTrace =
                new StackTrace(true);

            // Frames 0 to 3 are skipped, and at most 16 more, indices 4 to 19, are listed. They
            // are numbered from 1 as i - 3, so index 4 prints as "1.".
            for (int i = 4; i < 20; i++)
            {
                StackFrame frame =
                    stackTrace.GetFrame(i);

                // GetFrame returns null past the end of the stack, which ends the list early for
                // shallow call chains.
                if (frame == null)
                {
                    break;
                }

                // File name and line number appear only when debug symbols are available;
                // otherwise the file is blank and the line is 0.
                string frameString = string.Format("{0}. {1}.{2}\n\t\tIn {3}:{4}\n",
                    i-3, 
                    frame.GetMethod().ReflectedType.FullName,
                    frame.GetMethod(), 
                    frame.GetFileName(), 
                    frame.GetFileLineNumber());
                // Each frame goes on its own tab-indented line after the text built so far.
                aMessage = string.Format("{0}\t{1}", aMessage, frameString);
            }

            return aMessage;
            
        }
        #endregion

    }
}
