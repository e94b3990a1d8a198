/*
 * Holds a snippet as a string together with the way it is encoded: compressed RTF or plain text.
 * Playing it asks the ApplicationMonitor for the dictation window's text field. It passes the
 * compressed RTF unchanged when both the snippet and the field are rich text; otherwise it inserts
 * the plain text that getPlainText derives. Saving writes the data and the method's integer value,
 * in that order.
 */
using System;
using DesktopDictation.DictationTarget;
using Newtonsoft.Json;

namespace DesktopDictation.Macros
{
    /// <summary>
    /// A text snippet: inserted into the window dictation goes to, as rich text where the target
    /// takes it, otherwise as plain text.
    /// </summary>
    [Serializable]
    public class ActionWordMacro : ActionBase
    {
        /// <summary>
        /// RichText: RTF, compressed (CompresssionUtils.compress); PlainText: the text as it is.
        /// </summary>
        public enum SerializationMethod
        {
            RichText,
            PlainText
        }

        private string serializedData_;
        /// <summary>
        /// A snippet whose method was never set is treated as compressed RTF.
        /// </summary>
        private SerializationMethod serializationMethod_ = SerializationMethod.RichText;

        public string getSerializedMacroData()
        {
            return serializedData_;
        }

        public void setSerializedData(string serializedData, SerializationMethod serializationMethod)
        {
            serializedData_ = serializedData;
            serializationMethod_ = serializationMethod;
        }

        public string getPlainText()
        {
            // Plain-text snippets, and null or empty data, are returned without being
            // decompressed; null comes back as an empty string.
            if (serializationMethod_ == SerializationMethod.PlainText || string.IsNullOrEmpty(serializedData_))
            {
                return serializedData_ ?? string.Empty;
            }
            string rtf = CompresssionUtils.deCompress(serializedData_);
            // If the decompressed text has no "rtf1" marker, it is returned as it is rather than
            // converted from RTF.
            return rtf.Contains("rtf1") ? CompresssionUtils.convertRtfToPlainText(rtf) : rtf;
        }

        public override void play(ApplicationMonitor applicationMonitor)
        {
            IApplicationTextField target = applicationMonitor.GetApplication(applicationMonitor.DictationAppWin);
            Logging.writeLine("ActionWordMacro: inserting a snippet into " + target);
            // A rich-text snippet is handed over still compressed; InsertCompressedRtfText takes
            // it in that form.
            if (serializationMethod_ == SerializationMethod.RichText && target.IsRtfSupported)
            {
                target.InsertCompressedRtfText(serializedData_);
            }
            else
            {
                string text = getPlainText();
                // The plain text goes in as two of the arguments, and all the other arguments are
                // empty strings.
                target.InsertText(string.Empty, string.Empty, text, text, string.Empty, string.Empty);
            }
        }

        protected override JavaScriptArray GetProperties()
        {
            // The order matters: SetProperties reads the data from index 0 and the method from
            // index 1.
            return new JavaScriptArray { serializedData_, (int)serializationMethod_ };
        }

        protected override void SetProperties(JavaScriptArray properties)
        {
            serializedData_ = (string)properties[0];
            serializationMethod_ = (SerializationMethod)Convert.ToInt32(properties[1]);
        }
    }
}
