// A host page's part, with BeldeRen: create the root object, construct the login manager and the
// dictation control, sign in, and print what comes back. Run through the engine stand-in's host:
//   mono stubs/StandInHost/bin/Debug/net48/StandInHost.exe examples/BeldeRenExample/bin/Debug/net48/BeldeRenExample.exe <user> <password>
using System;
using BeldeRen;

namespace BeldeRenExample
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            try
            {
                var root = new EvnoRexCaptureUI();
                LoginManager login = root.constructLoginManager();
                login.CurrentProfileChanged += (recognizer, userManager, userSettings) =>
                    Console.WriteLine(recognizer == null ? "signed out" : "signed in: speaker " + recognizer.getSpeakerId() + ", connection state " + recognizer.getConnectionState());
                login.Login(args[0], args[1]);
                login.logout();
                DictationControl dictation = root.constructDictationControl();
                login.SetDictationControl(dictation);
                root.destroy();
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.GetType().Name + ": " + ex.Message);
                return 1;
            }
        }
    }
}
