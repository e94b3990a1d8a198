/*
 * IDispatch interface implemented by ProcessingDictationDisplay: enabled flag, recognizer set and
 * clear, and Dispose.
 */
using DorriNia;
using System.Runtime.InteropServices;

namespace BeldeRen
{
    [ComVisible(true),
    Guid("A5BF35AB-709B-4ef2-93D9-3153887816F9"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IProcessingDictationDisplay
    {
        [DispId(1)]
        void SetEnabled(bool value);

        [DispId(2)]
        void SetRecognizer(AsyncRecognizer rec, UserManager manager, UserSettings settings);

        [DispId(3)]
        void Dispose();

        [DispId(4)]
        void ClearRecognizer();
    }
}
