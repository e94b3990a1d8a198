/*
 * Command codes sent to the host with recognized text, chosen by the result's field type.
 */
namespace FDConstants
{
    enum EFDCommand
    {
        /// <summary>
        /// Zero means no matching field type, so nothing is sent to the host.
        /// </summary>
        NOTHING = 0,
        DICTATION = 1,
        TEXTSELECTION = 2,
        GRAMMAR = 3
    }
}
