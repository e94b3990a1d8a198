// Stand-in for the Windows Script Control interop (MSScriptControl), which no package serves: the
// declarations WSHScriptRunner calls. `new ScriptControlClass()` creates the COM control, which
// only Windows has; elsewhere it throws and the runner logs the failure.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MSScriptControl
{
    /// <summary>
    /// Only a few Script Control members are declared here: the Windows Script Control's
    /// IScriptControl also has Eval, ExecuteStatement, AddObject and Timeout, and its error object
    /// also has Number, Source and Clear, none of which this stub offers.
    /// </summary>
    [ComImport, Guid("70841C70-067D-11D0-95D8-00A02463AB28"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Error
    {
        string Description { get; }
        int Line { get; }
        int Column { get; }
    }

    [ComImport, Guid("0E59F1D3-1FBE-11D0-8FF2-00A0D10038BC"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IScriptControl
    {
        string Language { get; set; }
        Error Error { get; }
        void AddCode(string Code);
        object Run(string ProcedureName, ref object[] Parameters);
        void Reset();
    }

    [ComImport, Guid("0E59F1D3-1FBE-11D0-8FF2-00A0D10038BC"), CoClass(typeof(ScriptControlClass))]
    public interface ScriptControl : IScriptControl
    {
    }

    [ComImport, Guid("0E59F1D5-1FBE-11D0-8FF2-00A0D10038BC"), ClassInterface(ClassInterfaceType.None)]
    public class ScriptControlClass : IScriptControl, ScriptControl
    {
        public virtual extern string Language { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        public virtual extern Error Error { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void AddCode(string Code);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern object Run(string ProcedureName, ref object[] Parameters);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Reset();
    }
}
