/*
 * Delegate shapes for microphone button and barcode events, using int and string arguments.
 */
namespace BeldeRen
{
    public delegate void SpeechMikeButtonPressedEventHandler( int button, bool released );

    public delegate void SpeechMikeBarcodeScannedHandler( int deviceId, string barcode );
}
