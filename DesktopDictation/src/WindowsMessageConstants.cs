namespace DesktopDictation
{
    /// <summary>
    /// Window and edit-control messages the Win32 edit targets send.
    /// </summary>
    public static class WindowsMessageConstants
    {
        public const uint WM_GETTEXT = 0x000D;
        public const uint WM_GETTEXTLENGTH = 0x000E;
        public const uint WM_COMMAND = 0x0111;
        public const uint WM_CUT = 0x0300;
        public const uint WM_COPY = 0x0301;
        public const uint WM_PASTE = 0x0302;
        public const uint WM_CLEAR = 0x0303;
        public const uint WM_UNDO = 0x0304;
        public const uint EM_SETSEL = 0x00B1;
        public const uint EM_SCROLL = 0x00B5;
        public const uint EM_SCROLLCARET = 0x00B7;
        public const uint EM_REPLACESEL = 0x00C2;
        public const int SB_PAGEUP = 2;
        public const int SB_PAGEDOWN = 3;
    }
}
