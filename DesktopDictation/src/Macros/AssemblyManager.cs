using System;
using System.IO;
using System.Reflection;

namespace DesktopDictation.Macros
{
    /// <summary>
    /// Loads the assemblies that macro actions (and custom-action plugins) are defined in.
    /// </summary>
    public static class AssemblyManager
    {
        public static Assembly LoadAssembly(string fullName)
        {
            return Assembly.Load(fullName);
        }

        public static Assembly LoadAssemblyFrom(string path)
        {
            return Assembly.LoadFrom(path);
        }

        public static object GetInstance(Type type)
        {
            return Activator.CreateInstance(type);
        }
    }

    public static class FileManager
    {
        /// <summary>
        /// The files in the folder; none when it doesn't exist.
        /// </summary>
        public static string[] getFiles(string path)
        {
            return Directory.Exists(path) ? Directory.GetFiles(path) : new string[0];
        }
    }
}
