using System.Drawing;

namespace DesktopDictation
{
    /// <summary>
    /// Which corner of a pop-up window touches the caret.
    /// </summary>
    public enum WindowCorner
    {
        None,
        BottomLeft,
        BottomRight,
        TopLeft,
        TopRight
    }

    /// <summary>
    /// Where ScreenLocation puts a pop-up window: its top-left point, the caret it was placed by
    /// and the corner that touches it.
    /// </summary>
    public struct WindowLocation
    {
        public int X;
        public int Y;
        public Rectangle CaretRec;
        public WindowCorner CornerNearCaret;
    }
}
