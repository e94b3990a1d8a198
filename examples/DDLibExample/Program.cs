// A host application's part, with DDLib: create its control, sign in for a speaker, and print the
// recognizer and the users that come back. Run through the engine stand-in's host:
//   mono stubs/StandInHost/bin/Debug/net48/StandInHost.exe examples/DDLibExample/bin/Debug/net48/DDLibExample.exe <user> <password> <speaker id>
using System;
using DDLib;

namespace DDLibExample
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            try
            {
                var control = new AsyncRecognizerControl();
                control.SetConnectionInfo(args[0], args[1], "", "", args[2]);
                DorriNia.AsyncRecognizer recognizer = control.GetRecognizer();
                Console.WriteLine(recognizer == null ? "not signed in" : "signed in: speaker " + recognizer.getSpeakerId() + ", connection state " + recognizer.getConnectionState());
                foreach (DorriNia.UserDescriptor user in control.ListUsers())
                {
                    Console.WriteLine("user " + user.getSpeakerId() + " (" + user.getName() + ")");
                }
                control.Dispose();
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
