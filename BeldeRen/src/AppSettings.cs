/*
 * Exposes the application's settings store to COM clients. Each set, get and get2 call forwards
 * straight to the static DesktopDictation.AppSettings, so every instance reads and writes the same
 * values. Besides an IObjectSafetyImpl the class holds no state of its own. Its register and
 * unregister hooks add or remove the shared AppID entries through the AppID helper.
 */
using System;
using System.Runtime.InteropServices;
using DesktopDictation;

namespace BeldeRen
{
	[Guid("B9EC680E-178B-4d17-8C94-2E948DACBB7D")]
	[ComVisible(true)]
	[ProgId("BeldeRen.AppSettings")]
	[ClassInterface(ClassInterfaceType.None)]
	public class AppSettings : StandardOleMarshalObject, IAppSettings, BeldeRen.COM.IObjectSafety
	{
		private BeldeRen.COM.IObjectSafetyImpl objectSafetyImpl_ = new BeldeRen.COM.IObjectSafetyImpl();

		internal AppSettings()
            : base()
        {
        }

		public void set(string setting, string value)
		{
			DesktopDictation.AppSettings.set(setting, value);
		}

		public string get(string setting)
		{
			return DesktopDictation.AppSettings.get(setting);
		}

		/// <summary>
		/// COM interfaces have no overloading, so the form of get that takes a fallback value is
		/// exposed under a separate name.
		/// </summary>
		public string get2(string setting, string defaultValue)
		{
			return DesktopDictation.AppSettings.get(setting, defaultValue);
		}

        [ComRegisterFunction]
        private static void Register(Type t)
        {
            BeldeRen.COM.AppID.RegisterAppId();
            BeldeRen.COM.AppID.RegisterAppIdFor(t);
        }

        [ComUnregisterFunction]
        private static void UnregisterClass(String key)
        {
            BeldeRen.COM.AppID.UnregisterAppId();
            BeldeRen.COM.AppID.UnregisterClass(key);
        }

		#region IObjectSafety Methods
		long BeldeRen.COM.IObjectSafety.GetInterfaceSafetyOptions(ref Guid iid, out int pdwSupportedOptions, out int pdwEnabledOptions)
		{
			return objectSafetyImpl_.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
		}
		long BeldeRen.COM.IObjectSafety.SetInterfaceSafetyOptions(ref Guid iid, int dwOptionSetMask, int dwEnabledOptions)
		{
			return objectSafetyImpl_.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
		}
		#endregion

	}
}
