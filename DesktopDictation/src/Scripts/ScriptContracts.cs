using System;
using System.Runtime.InteropServices;

namespace DesktopDictation.Scripts
{
    /// <summary>
    /// The field manager as a script sees it; it is handed to the script's Load.
    /// </summary>
    [ComVisible(true)]
    public interface IFieldManagerScript
    {
    }

    /// <summary>
    /// What a .NET application-handler script implements.
    /// </summary>
    public interface IApplicationHandlerScript
    {
        void Load(IFieldManagerScript fieldManager, ScriptUtils scriptUtils);
        void Unload();
        void ProcessResult(string fieldId, string resultDetailJson);
    }

    /// <summary>
    /// Helpers a script gets with Load: the windows of the application it handles, timers that
    /// call back into the script, and the HTML document of the focused window.
    /// </summary>
    [ComVisible(true)]
    public class ScriptUtils
    {
        private ScriptRunner _scriptRunner;

        public ScriptUtils(IntPtr topWindowHandle, IntPtr focusWindowHandle)
        {
            TopWindowHandle = topWindowHandle;
            FocusWindowHandle = focusWindowHandle;
        }

        public IntPtr TopWindowHandle { get; private set; }
        public IntPtr FocusWindowHandle { get; private set; }

        public void SetScriptRunner(ScriptRunner scriptRunner)
        {
            _scriptRunner = scriptRunner;
        }

        public ScriptTimer CreateTimer()
        {
            return new ScriptTimer(_scriptRunner);
        }

        public InternetExplorerUtils CreateInternetExplorerUtils()
        {
            return new InternetExplorerUtils(TopWindowHandle, FocusWindowHandle);
        }
    }
}
