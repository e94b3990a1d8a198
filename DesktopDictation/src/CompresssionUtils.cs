/*
 * Converts text to and from a base64 string of GZip-compressed UTF-8 bytes, and converts between
 * RTF and plain text by loading the content into a throwaway RichTextBox. The RTF helpers build
 * the control on a temporary STA thread through UiThreadUtil.InvokeInTemporaryUiThread and pass
 * the result back through a captured local. convertEncodedCompressedRtfToPlainText chains
 * deCompress with convertRtfToPlainText, so RTF that went through compress comes back as plain
 * text.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace DesktopDictation
{
    public class CompresssionUtils
    {
        /// <summary>
        /// compress data using gzip
        /// </summary>
        /// <param name="data">text field to be compressed.</param>
        /// <returns>Returns a string containing the converted binary data.</returns>
        public static string compress(string data)
        {
            char[] charData = data.ToCharArray();
            byte[] rawData = System.Text.Encoding.UTF8.GetBytes(charData, 0, charData.Length);

            MemoryStream ms = new MemoryStream();

            // leaveOpen is true, so closing the GZip stream flushes the final block and trailer
            // without disposing ms, which ToArray then reads; reading ms before Close would return
            // incomplete data.
            GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true);

            zip.Write(rawData, 0, rawData.Length);
            zip.Close();
            byte[] output = ms.ToArray();

            // Base64 grows the bytes by 4/3 with padding: 10 compressed bytes give ceil(10/3) = 4
            // groups, so 16 characters.
            string returnval = Convert.ToBase64String(output, Base64FormattingOptions.None);

            return returnval;
        }


        /// <summary>
        /// decompress data using GZip
        /// </summary>
        /// <param name="encodedBinaryData">A string containing binary characters</param>
        /// <returns>Returns the source text.</returns>
        public static string deCompress(string encodedBinaryData)
        {
            char[] charData = encodedBinaryData.ToCharArray();
            // Input that is not valid base64 throws FormatException here, before any decompression
            // is tried.
            byte[] rawData = Convert.FromBase64CharArray(charData, 0, charData.Length);

            MemoryStream ms = new MemoryStream(rawData);
            GZipStream zip = new GZipStream(ms, CompressionMode.Decompress);
            MemoryStream output = new MemoryStream();
            // Reads the whole GZip stream into output; data without a valid GZip header raises
            // InvalidDataException.
            zip.CopyTo(output);
            byte[] inBytes = output.ToArray();
            char[] chars = System.Text.Encoding.UTF8.GetChars(inBytes, 0, inBytes.Length);
            return new string(chars);
        }

        public static string convertEncodedCompressedRtfToPlainText(string encodedCompressedRtfChars)
        {
            string rtf = deCompress(encodedCompressedRtfChars);
            string plainText = convertRtfToPlainText(rtf);
            return plainText;
        }

        public static string convertRtfToPlainText(string rtf)
        {
            // Stays null if anything inside the delegate throws, because InvokeInTemporaryUiThread
            // logs the exception on its thread instead of rethrowing it.
            string convertedText = null;   //return value
            UiThreadUtil.InvokeInTemporaryUiThread(() =>
            {
                using (RichTextBox textBox = new RichTextBox())
                {
                    // Assigning text that is not valid RTF throws ArgumentException, which leaves
                    // convertedText null.
                    textBox.Rtf = rtf;
                    convertedText = textBox.Text;
                }
            });

            return convertedText;
        }

        public static string convertPlainTextToRtf(string plainText)
        {
            string convertedText = null;   //return value
            UiThreadUtil.InvokeInTemporaryUiThread(() =>
            {
                using (RichTextBox textBox = new RichTextBox())
                {
                    textBox.Text = plainText;
                    // Reading Rtf back wraps the plain text in the control's own RTF header and
                    // font table.
                    convertedText = textBox.Rtf;
                }
            });

            return convertedText;
        }

        public static string getRichTextBoxRtf(string rtf)
        {
            string result = null;
            UiThreadUtil.InvokeInTemporaryUiThread(() =>
            {
                using (RichTextBox textBox = new RichTextBox())
                {
                    textBox.Rtf = rtf;
                    // Returns the RTF as the control re-serializes it, which can differ from the
                    // input string.
                    result = textBox.Rtf;
                }
            });

            return result;
        }
    }
}
