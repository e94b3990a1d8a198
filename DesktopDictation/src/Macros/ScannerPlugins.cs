/*
 * Discovers custom actions in plugin assemblies and caches them in a static dictionary keyed by
 * type full name. The first read of ActionsCustom scans the plugins folder beside the executable
 * and loads each file as an assembly. It then instantiates the types whose interfaces include one
 * named actioncustom.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DesktopDictation.Macros
{
    public class ScannerPlugins
    {
        /// <summary>
        /// Actions custom Proprety. Returns the custom action
        /// </summary>
        private static Dictionary<string, ActionCustom> actionsCustom;
        public static Dictionary<string, ActionCustom> ActionsCustom
        {
            get
            {
                // Once built, the dictionary is kept even if empty, so plugins added later are not
                // picked up.
                if (actionsCustom == null)
                {
                    actionsCustom = GetActionsCustom();
                }
                return actionsCustom; 
            }
        }

        /// <summary>
        /// Get Custom Actions method. Links the actions
        /// </summary>
        /// <returns></returns>
        private static Dictionary<string, ActionCustom> GetActionsCustom()
        {
            string baseDir = FileSystem.getExeDir();
            string folderName = "plugins";
            return GetCustomActionsFromFolder(baseDir + System.IO.Path.DirectorySeparatorChar + folderName);
        }

        /// <summary>
        /// Gets the custom actions from folder
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static Dictionary<string, ActionCustom> GetCustomActionsFromFolder(String path)
        {
            Dictionary<string, ActionCustom> result = new Dictionary<string, ActionCustom>();
            try
            {
                // A null path or missing folder yields an empty dictionary. Any exception stops
                // the scan, but the actions added before it stay in the returned result.
                if (path != null && (System.IO.Directory.Exists(path)))
                {
                    // Load custom actions from folder
                    string[] files = FileManager.getFiles(path);
                    foreach (string file in files)
                    {
                        System.Reflection.Assembly assembly = AssemblyManager.LoadAssemblyFrom(file);
                        // Files for which LoadAssemblyFrom returns null are skipped.
                        if (assembly != null)
                        {
                            FetchActionsCustomFromAssembly(result, assembly);
                        }
                    }
                }
            }
            catch (Exception)
            {  
            }
            return result;

        }

        /// <summary>
        /// Joining action custom implemented with the plugins
        /// </summary>
        /// <param name="actions"></param>
        /// <param name="assembly"></param>
        private static void FetchActionsCustomFromAssembly(Dictionary<string, ActionCustom> actions, System.Reflection.Assembly assembly)
        {
            Type[] listOfTypes = assembly.GetTypes();
            if (actions == null)
            {
                actions = new Dictionary<string, ActionCustom>();
            }
            foreach (Type type in listOfTypes)
            {
                Type[] interfacesList = type.GetInterfaces();
                foreach (Type interfaceItem in interfacesList)
                {
                    // Interfaces are matched by simple name, ignoring case and namespace. The
                    // first type with a given full name wins, and each is created through its
                    // parameterless constructor.
                    if (interfaceItem.Name.ToLower().Equals("actioncustom") && !actions.ContainsKey(type.FullName))
                    {
                        actions.Add(type.FullName, (ActionCustom)Activator.CreateInstance(type));
                    }
                }
            }
        }
    }
}
