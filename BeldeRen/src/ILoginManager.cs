/*
 * Late-bound interface of the login manager. It receives the control bar and tools-form
 * collection. It logs in automatically, with a username and password, or for a speaker. It also
 * logs out, switches domain, stops, and is disposed.
 */
using System.Runtime.InteropServices;

namespace BeldeRen
{
    [ComVisible(true),
    Guid("AC13BCF8-F05C-48dc-B260-0D9CBF99E549"), 
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ILoginManager
    {
        [DispId(1)]
        void SetControlBar(ControlBar controlBar);

        [DispId(2)]
        void SetToolsFormCollection(ToolsFormCollection toolsForm);

        [DispId(3)]
        void autoLogin();

        [DispId(4)]
        void Login(string username, string password);

        /// <summary>
        /// Takes the same credentials as Login plus an authorOID string.
        /// </summary>
        [DispId(5)]
		void LoginForSpeaker(string username, string password, string authorOID);

        [DispId(6)]
        void logout();

        [DispId(7)]
        void Stop();

        [DispId(8)]
        void Dispose();

        [DispId(9)]
        void ChangeDomain(string domainId);
    }
}
