using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace DesktopDictation.Scripts
{
    public class ScriptedApplicationHandler
    {
        /// <summary>
        /// The builtin supported applications, also used with PlatformInvoke metadata mapping saved script names to COM interface types for Dictation Target.
        /// </summary>
        public enum SupportedApplication
        {
            IE,
            WinForms
        }

        //
        // Serializable
        //


        /// <summary>
        /// Get or set a builtin supported application script.
        /// </summary>
        /// <value>Builtin script enumeration value.</value>
        public SupportedApplication? Application { get; set; }

        /// <summary>
        /// Get or set the name of the custom application script. Optional for builtin applications.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Get or set the title of the custom application window. Required for both builtin and custom.
        /// </summary>
        public string WindowTitle { get; set; }

        /// <summary>
        /// Get or set the custom application script to run.
        /// </summary>
        public Script Script { get; set; }


        //
        // Anything we don't want to serialize, any state
        //

        /// <summary>
        /// Get or set the cached window handle for the top window.
        /// Remote app service sets this when ScriptedApplicationHandler is deserialized.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public IntPtr TopWindowHandle { get; set; }

        /// <summary>
        /// Get or set the cached window handle for the focus window.
        /// Remote app service sets this when ScriptedApplicationHandler is deserialized.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public IntPtr FocusWindowHandle { get; set; }

        /// <summary>
        /// Get or set the cached IFieldManagerScript for state.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public IFieldManagerScript FieldManager { get; set; }


        /// <summary>
        /// Get or set the filename of the configuration from which this scripted application handler was inherited.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string InheritedFrom { get; set; }


        /// <summary>
        /// Query whether or not this application handler was inherited from another configuration file.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool IsInherited
        {
            get
            {
                bool isInherited = false;
                // Any non-empty source filename counts as inherited.
                if (!String.IsNullOrEmpty(InheritedFrom))
                {
                    isInherited = true;
                }
                return isInherited;
            }
        }

        /// <summary>
        /// Creates a new script with an empty Script property.
        /// </summary>
        public ScriptedApplicationHandler()
            : this(null, null, null)
        {
        }




        /// <summary>
        /// Creates a new script with the specified name, window title and script.
        /// </summary>
        public ScriptedApplicationHandler(string name, string windowTitle, Script script)
        {
            Name = name;
            WindowTitle = windowTitle;
            // Script is never null after construction, which IsValid, RunScript and the other
            // members rely on.
            Script = script ?? new Script();                        
        }

        /// <summary>
        /// An empty window title fails before the script is checked. Otherwise validity depends
        /// only on the script's message.
        /// </summary>
        public bool IsValid(out string errorMessage)
        {
            errorMessage = null;
            if (String.IsNullOrEmpty(WindowTitle))
            {
                errorMessage = "Window title is required";
            }
            else
            {
                Script.IsValid(out errorMessage);
            }

            return String.IsNullOrEmpty(errorMessage);
        }

        public void RunScript(IFieldManagerScript fieldManagerScript)
        {
            Script.Run(fieldManagerScript, new ScriptUtils(TopWindowHandle, FocusWindowHandle));
        }

        public void StopScript()
        {
            Script.Stop();
        }

        public void ProcessScriptResult(string fieldId, string resultDetailJson)
        {
            Script.ProcessResult(fieldId, resultDetailJson);
        }

        /// <summary>
        /// Create new ScriptedApplicationHandler and clone all fields, deep copy Script too.
        /// </summary>
        /// <returns></returns>
        public ScriptedApplicationHandler CloneDeep()
        {
            // The clone leaves out FocusWindowHandle and FieldManager. It copies
            // Application and TopWindowHandle.
            var newScript = this.Script.CloneDeep();

            var app = new ScriptedApplicationHandler(Name, WindowTitle, newScript) { Application = Application, InheritedFrom = InheritedFrom, TopWindowHandle = TopWindowHandle };
            return app;
        }

        /// <summary>
        /// Does major fields compare, doesn't compare remainder of Script (only does reference equals there) or cache fields (FieldManagerScript, IntPtrs).
        /// </summary>
        /// <param name="appHandler"></param>
        /// <returns></returns>
        public bool IsSameAs(ScriptedApplicationHandler appHandler)
        {
            // Two null Scripts compare equal through the reference check. A null Script here
            // against a non-null one is not equal.
            var isSame = (appHandler != null && Name == appHandler.Name && WindowTitle == appHandler.WindowTitle && ((Script == appHandler.Script) || (Script != null && Script.IsSameAs(appHandler.Script))));
            return isSame;
        }

        /// <summary>
        /// Merge two sets of appHandlers for Rich Client serialization down to Remote Apps.
        /// </summary>
        /// <param name="parentAppHandlers"></param>
        /// <param name="childAppHandlers"></param>
        /// <returns></returns>
        public static Dictionary<string, ScriptedApplicationHandler> Merge(Dictionary<string, ScriptedApplicationHandler> parentAppHandlers, Dictionary<string, ScriptedApplicationHandler> childAppHandlers)
        {
            //
            // Always returns a new Dictionary (clones references to ScriptedApplicationHandlers and Scripts, but when new entries are added to new Dictionary doesn't apply to old)
            //
            Dictionary<string, ScriptedApplicationHandler> resultAppHandlers = null;
            // Child entries win on duplicate keys, and parent entries are only added for missing
            // names. The handler objects are shared with the inputs, not copied.
            if (childAppHandlers != null)
            {
                resultAppHandlers = new Dictionary<string, ScriptedApplicationHandler>(childAppHandlers);
            }
            else
            {
                resultAppHandlers = new Dictionary<string, ScriptedApplicationHandler>();
            }

            if (parentAppHandlers != null)
            {
                foreach (var entry in parentAppHandlers)
                {
                    var name = entry.Key;
                    var parentAppHandler = entry.Value;
                    if (!resultAppHandlers.ContainsKey(name))
                    {
                        resultAppHandlers.Add(name, parentAppHandler);
                    }
                }
            }
            return resultAppHandlers;
        }

        /// <summary>
        /// Create new Dictionary holding deep copies of its ScriptedApplicationHandlers.
        /// </summary>
        /// <param name="appHandlers"></param>
        /// <returns></returns>
        public static Dictionary<string, ScriptedApplicationHandler> CloneShallow(Dictionary<string, ScriptedApplicationHandler> appHandlers)
        {
            if (appHandlers == null)
            {
                throw new ArgumentNullException("appHandlers");
            }

            Dictionary<string, ScriptedApplicationHandler> newAppHandlers = new Dictionary<string, ScriptedApplicationHandler>(appHandlers.Count);
            foreach (var entry in appHandlers)
            {
                string name = entry.Key;
                ScriptedApplicationHandler scriptedAppHandler = entry.Value;

                var newScriptedAppHandler = scriptedAppHandler.CloneDeep();
                newAppHandlers[name] = newScriptedAppHandler;
            }
            return newAppHandlers;
        }
    };
}
