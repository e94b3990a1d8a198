// Host for the engine stand-in: registers the stand-in (stubs/EngineStandIn), then runs a program
// assembly's Main with the remaining arguments in this AppDomain, with the program's own config file.
//   mono StandInHost.exe <program.exe> [arguments]
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace StandInHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: StandInHost.exe <program.exe> [arguments]");
                return 2;
            }
            string program = Path.GetFullPath(args[0]);
            UseConfigFile(program + ".config");
            EngineStandIn.StandIn.Register();

            MethodInfo main = Assembly.LoadFrom(program).EntryPoint;
            object[] mainArgs = main.GetParameters().Length == 0 ? new object[0] : new object[] { args.Skip(1).ToArray() };
            object result = main.Invoke(null, mainArgs);
            return result is int ? (int)result : 0;
        }

        /// <summary>
        /// Points this AppDomain at the program's config file before anything reads its settings
        /// (Mono keeps the setup object under SetupInformationNoCopy).
        /// </summary>
        private static void UseConfigFile(string configFile)
        {
            PropertyInfo setupProperty = typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance)
                ?? typeof(AppDomain).GetProperty("SetupInformation");
            ((AppDomainSetup)setupProperty.GetValue(AppDomain.CurrentDomain)).ConfigurationFile = configFile;
        }
    }
}
