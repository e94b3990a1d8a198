/*
 * Forwards recognizer setup from COM callers to an OptionsPropertyControl. Unlike the other
 * presenters, it passes the three values as separate arguments to the control's own setRecognizer
 * instead of bundling them in AmccProperties. OptionsControl builds one of these around the
 * control it docks. ClearRecognizer is a setRecognizer call with three nulls.
 */
using System;
using System.Runtime.InteropServices;
using DesktopDictation;
using DesktopDictation.Option;

namespace BeldeRen
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class OptionsControlPresenter : IOptionsControl, BeldeRen.COM.IObjectSafety
	{
		////////////////////////////////////////////
		#region Private data
        private OptionsPropertyControl wrapped_ = null;
        private COM.IObjectSafetyImpl objectSafetyImpl_ = new COM.IObjectSafetyImpl();
		#endregion
		////////////////////////////////////////////

		////////////////////////////////////////////
		#region Constructors
		internal OptionsControlPresenter(OptionsPropertyControl wrappedObject)
		{
            // This is the only assignment of wrapped_, so every call acts on the control given
            // here.
            this.wrapped_ = wrappedObject;
		}
		#endregion
		////////////////////////////////////////////

		////////////////////////////////////////////
		#region Property Accessors
		#endregion
		////////////////////////////////////////////
		#region Protected Property Accessors
		#endregion
		////////////////////////////////////////////


		////////////////////////////////////////////
		#region Public Methods
        //called whenever the login is successful or optionsControl needs 
        //one-time-set recognizer, usermanager and usersetting
        public void setRecognizer(DorriNia.AsyncRecognizer recognizer,
                               DorriNia.UserManager userManager,
                               DorriNia.UserSettings userSettings)
        {
            wrapped_.setRecognizer(recognizer, userManager, userSettings);
        }

        //called whenever the logout is successful
        public void ClearRecognizer()
        {
            // Clearing reuses setRecognizer, so the control receives logout as the same call with
            // nulls.
            setRecognizer(null, null, null);
        }

		#region IObjectSafety Methods
		/// <summary>
		/// These are explicit IObjectSafety members, and both return the helper's fixed answer
		/// regardless of iid.
		/// </summary>
		long BeldeRen.COM.IObjectSafety.GetInterfaceSafetyOptions(ref Guid iid, out int pdwSupportedOptions, out int pdwEnabledOptions)
		{
			return objectSafetyImpl_.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
		}
		long BeldeRen.COM.IObjectSafety.SetInterfaceSafetyOptions(ref Guid iid, int dwOptionSetMask, int dwEnabledOptions)
		{
			return objectSafetyImpl_.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
		}
		#endregion
		#endregion
		////////////////////////////////////////////
		#region Internal Methods
		#endregion
		////////////////////////////////////////////
		#region Protected Methods
		#endregion
		////////////////////////////////////////////
		#region Private Methods
		#endregion
		////////////////////////////////////////////
	}
}
