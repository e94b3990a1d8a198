namespace FDProcess
{
    /// <summary>
    /// The messages FDProcess and its launcher exchange. EFDMessage travels in WM_USER's wParam;
    /// the other codes travel as a WM_COPYDATA's dwData, each with its payload.
    /// </summary>
    public static class FDMessages
    {
        public enum EFDMessage
        {
            msg_alive = 1,
            msg_init = 2,
            msg_exit = 3
        }

        public const int msg_your_pid = 10;
        public const int msg_init_success = 11;
        public const int msg_init_failed = 12;
        public const int msg_login = 20;
        public const int msg_login_success = 21;
        public const int msg_login_failed = 22;
        public const int msg_start_recog = 30;
        public const int msg_show_windows = 40;
        public const int msg_recog_text = 50;
    }
}
