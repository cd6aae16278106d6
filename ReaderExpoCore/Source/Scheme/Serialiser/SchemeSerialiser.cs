/*
 * Saves and loads a SchemeContainer as XML at the single file path given to the constructor.
 * Saving uses an XmlSerializer built for the container's runtime type. Loading reads through an
 * XmlReader with DTDs prohibited and no resolver. Errors raised while deserialising are reported
 * to ErrorManager as a SeriousError, and null is returned instead of throwing.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using ReaderExpoCore.Source.Utils;
namespace ReaderExpoCore.Source.Scheme.Serialiser
{
    public sealed class SchemeSerialiser
    {
        private string prFileLocation;
        private Dictionary<string, Scheme> prSchemes;

        public SchemeSerialiser(string aFileLocation)
        {
            prFileLocation = aFileLocation;
            prSchemes = new Dictionary<string, Scheme>();
        }

        public void SerialiseSchemes(SchemeContainer aSchemeContainer)
        {
            // FileMode.Create truncates an existing file, so a failed Serialize can leave a
            // partial file behind. The stream is closed either way.
            Stream tStream = File.Open(prFileLocation, FileMode.Create);
            try
            {
                XmlSerializer tXmlSerializer = new XmlSerializer(aSchemeContainer.GetType());

                tXmlSerializer.Serialize(tStream, aSchemeContainer);
            }
            finally
            {
                tStream.Close();
            }

            return;
        }

        public SchemeContainer DeserialiseSchemes()
        {
            // Stays null when deserialisation fails, and that null is what the caller receives.
            SchemeContainer tResult = null;
            // Opening happens outside the try, so a missing or locked file throws to the caller
            // instead of being reported.
            Stream tStream = File.Open(prFileLocation, FileMode.Open, FileAccess.Read);

            try
            {
                XmlSerializer tXmlDeserializer = new XmlSerializer(typeof(SchemeContainer));
                XmlReaderSettings tReaderSettings = new XmlReaderSettings();
                // Together with the null resolver, this stops the reader from processing document
                // type definitions or fetching external resources.
                tReaderSettings.DtdProcessing = DtdProcessing.Prohibit;
                tReaderSettings.XmlResolver = null;

                using (XmlReader tXmlReader = XmlReader.Create(tStream, tReaderSettings))
                {
                    tResult = tXmlDeserializer.Deserialize(tXmlReader) as SchemeContainer;
                }
            }
            catch (Exception tException)
            {
                ErrorManager.Instance.FireError(MessageLevel.SeriousError,
                                                "Failed to load schemes from file.",
                                                tException);
            }

            // XmlReader.Create leaves the stream open by default, because CloseInput is false, so
            // it is closed here after either success or a reported error.
            tStream.Close();

            return tResult;
        }
    }
}
