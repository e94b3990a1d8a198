/*
 * Exposes DDLib.AppSettings to COM under a fixed class GUID and ProgId, and forwards Set unchanged
 * to the implementation created in the constructor. Safety-option queries go to an
 * IObjectSafetyImpl. Registration writes the common AppID keys, then points this class at that
 * AppID and sets its threading model.
 */
using System;
using BeldeRen.COM;
using System.Runtime.InteropServices;
using DDLib.ComWrapper;

namespace DDLib.ComWrapper
{
    /// <summary>
    ///   Wrapper class for the AppSettings implementation
    /// </summary>
    [Guid("B262CB5D-E868-4C6B-91A7-3AD3A0CC21EB")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("WelreVan.AppSettings")]
    public class AppSettings : StandardOleMarshalObject, IAppSettings, IObjectSafety
    {
        readonly IObjectSafetyImpl _objectSafetyImpl = new IObjectSafetyImpl();

        readonly DDLib.AppSettings _myImpl;

        public AppSettings()
        {
            _myImpl = new DDLib.AppSettings();
        }

        public void Set(string setting, string value)
        {
            _myImpl.Set(setting, value);
        }

        #region Wrapper Generated Methods

        #region Registration Functions

        /// <summary>
        /// Runs during COM registration: the common AppID is written first, then this class's CLSID
        /// key is pointed at it.
        /// </summary>
        [ComRegisterFunction]
        static void Register(Type t)
        {
            AppID.RegisterAppId();
            AppID.RegisterAppIdFor(t);
        }

        /// <summary>
        /// Removes the common AppID keys, then the class key passed in.
        /// </summary>
        [ComUnregisterFunction]
        static void UnregisterClass(string key)
        {
            AppID.UnregisterAppId();
            AppID.UnregisterClass(key);
        }

        #endregion

        #region IObjectSafety impl

        long IObjectSafety.GetInterfaceSafetyOptions(ref Guid iid, out int pdwSupportedOptions,
            out int pdwEnabledOptions)
        {
            return _objectSafetyImpl.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions,
                out pdwEnabledOptions);
        }

        long IObjectSafety.SetInterfaceSafetyOptions(ref Guid iid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return _objectSafetyImpl.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
        }

        #endregion

        #endregion
    }
}
