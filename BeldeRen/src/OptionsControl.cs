/*
 * Wraps an OptionsPropertyControl in a COM-visible WinForms UserControl. The constructor docks the
 * wrapped control to fill this one and builds an OptionsControlPresenter around the same object.
 * setRecognizer and ClearRecognizer reach the control through that presenter. The only constructor
 * is internal, so only code inside the assembly can build one.
 */
using System.Runtime.InteropServices;
using DesktopDictation;
using DesktopDictation.Option;

namespace BeldeRen
{
	[ProgId("BeldeRen.OptionsControl")]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("D305EF02-8436-48ef-B3CA-69D1E238933A")]
	[ComVisible(true)]
	public class OptionsControl : System.Windows.Forms.UserControl, IOptionsControl, BeldeRen.COM.IObjectSafety
	{
		////////////////////////////////////////////
		#region Private data
        private OptionsPropertyControl wrapped_ = null;
        /// <summary>
        /// Holds the same OptionsPropertyControl as wrapped_; this class adds the layout while the
        /// presenter forwards the calls.
        /// </summary>
        OptionsControlPresenter presenter_ = null;
        private COM.IObjectSafetyImpl objectSafetyImpl_ = new COM.IObjectSafetyImpl();
		#endregion
		////////////////////////////////////////////

		////////////////////////////////////////////
		#region Constructors
		internal OptionsControl(OptionsPropertyControl wrappedObject)
		{
            this.wrapped_ = wrappedObject;
            // Setting Dock to Fill before adding the control makes it fill this UserControl and
            // resize with it.
            this.wrapped_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(this.wrapped_);
            this.presenter_ = new OptionsControlPresenter(wrappedObject);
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
            // The presenter calls setRecognizer on the OptionsPropertyControl directly, with three
            // separate arguments and no AmccProperties object.
            this.presenter_.setRecognizer(recognizer, userManager, userSettings);
        }

        //called whenever the logout is successful
        public void ClearRecognizer()
        {
            // ClearRecognizer is setRecognizer with three nulls, so both follow the same path
            // through the presenter.
            setRecognizer(null, null, null);
        }

		#region IObjectSafety Methods
		/// <summary>
		/// Answers come from this class's own IObjectSafetyImpl, not the presenter's, though both
		/// give the same fixed result.
		/// </summary>
		long BeldeRen.COM.IObjectSafety.GetInterfaceSafetyOptions(ref System.Guid iid, out int pdwSupportedOptions, out int pdwEnabledOptions)
		{
			return objectSafetyImpl_.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
		}
		long BeldeRen.COM.IObjectSafety.SetInterfaceSafetyOptions(ref System.Guid iid, int dwOptionSetMask, int dwEnabledOptions)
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
