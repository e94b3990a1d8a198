using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace DesktopDictation.SendToTranscription
{
    /// <summary>
    /// The results dictated into one window, in order: their text as an HL7 CDA document, and
    /// their audio one after the other.
    /// </summary>
    public class CiaeDocument
    {
        private static readonly XNamespace Hl7 = "urn:hl7-org:v3";

        private readonly string speakerId_;
        private readonly List<string> texts_ = new List<string>();
        private readonly MemoryStream audio_ = new MemoryStream();

        public CiaeDocument(string speakerId)
        {
            speakerId_ = speakerId;
        }

        public void Add(string text, byte[] audio)
        {
            texts_.Add(text);
            if (audio != null)
            {
                audio_.Write(audio, 0, audio.Length);
            }
        }

        public string getCdaXml()
        {
            return new XDocument(new XElement(Hl7 + "ClinicalDocument",
                new XElement(Hl7 + "author", new XElement(Hl7 + "assignedAuthor", new XElement(Hl7 + "id", new XAttribute("extension", speakerId_ ?? "")))),
                new XElement(Hl7 + "component", new XElement(Hl7 + "structuredBody", new XElement(Hl7 + "component",
                    new XElement(Hl7 + "section", new XElement(Hl7 + "text", string.Join(" ", texts_)))))))).ToString();
        }

        /// <summary>
        /// The audio as the recognizer gave it; the format the host asks for is logged only.
        /// </summary>
        public byte[] getAudioStream(string audioFormat)
        {
            Logging.writeLine("CiaeDocument::getAudioStream format=" + audioFormat);
            return audio_.ToArray();
        }
    }
}
