using System.Runtime.InteropServices;

namespace DDLib.ComWrapper
{
    /// <summary>
    ///   Wrapper interface for AppSettings, compatible with COM interface where this is the existing design
    /// </summary>
    [Guid("543B231D-F096-4AE2-8721-21E198C126C8")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAppSettings
    {
        /// <summary>
        /// Late-bound callers invoke this member by DispId 1, so the number must stay fixed.
        /// </summary>
        [DispId(1)]
        void Set(string setting, string value);
    }
}
