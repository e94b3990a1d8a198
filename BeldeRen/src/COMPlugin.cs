/*
 * Puts a COM-visible shell around a ProfileTrainingControl for enrollment. EnrollmentControl is a
 * WinForms UserControl that docks the training control to fill itself. It passes each interface
 * call to an EnrollmentControlPresenter built on that same training control, and the presenter
 * does the work. Recognizer, user manager and user settings reach the training control bundled in
 * one AmccProperties object, and clearing sends three nulls down the same path.
 */
using System.Windows.Forms;
using DesktopDictation;
using DesktopDictation.ProfileTraining;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using DesktopDictation.Enrollment;
using DesktopDictation.Option;
using DesktopDictation.Dictionary;

namespace BeldeRen
{
	[ComVisible(true)]
	[Guid("AAAA0DA1-2d75-4d4a-B858-112196F1f1f5")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("BeldeRen.EnrollmentControl")]
	public class EnrollmentControl : UserControl, IEnrollmentControl, BeldeRen.COM.IObjectSafety
	{
		private readonly ProfileTrainingControl _profileTrainingControl;
		private EnrollmentControlPresenter presenter_ = null;
        private BeldeRen.COM.IObjectSafetyImpl objectSafetyImpl_ = new BeldeRen.COM.IObjectSafetyImpl();

		/// <summary>
		/// The public parameterless constructor creates its own training control, while the
		/// internal one lets code inside the assembly supply one.
		/// </summary>
		public EnrollmentControl() : this(new ProfileTrainingControl())
		{
		}

        internal EnrollmentControl(ProfileTrainingControl profileTrainingControl)
		{
			this._profileTrainingControl = profileTrainingControl;
            this._profileTrainingControl.Dock = DockStyle.Fill;
            this.Controls.Add(this._profileTrainingControl);
            // The presenter wraps the very control just added, so presenter calls change what this
            // UserControl shows.
            this.presenter_ = new EnrollmentControlPresenter(profileTrainingControl);
		}

        public void setRecognizer(DorriNia.AsyncRecognizer recognizer,
             DorriNia.UserManager userManager,
             DorriNia.UserSettings userSettings)
        {
            this.presenter_.setRecognizer(recognizer, userManager, userSettings);
        }

        //called whenever the logout is successful
        public void ClearRecognizer()
        {
            // Clearing is setting all three values to null, which then passes on through the
            // presenter.
            setRecognizer(null, null, null);
        }

        //called only at the start of the application
        public void setEnrollmentText(System.Array topics)
        {
            presenter_.setEnrollmentText(topics);
        }

        public void setEnabled(bool enabled)
        {
            presenter_.setEnabled(enabled);
        }

        //only used by the EnrollmentDialog
        public int getEnrollmentProgressSecs()
        {
            return this.presenter_.getEnrollmentProgressSecs();
        }

        // 'showRecordButton' is not supported by SR500, but left in interface for compatibility
        public void showRecordButton(bool show)
        {
            this.presenter_.showRecordButton(show);
        }
		#region IObjectSafety Methods
		/// <summary>
		/// IObjectSafety is implemented explicitly, so these members are reached only through that
		/// interface, and both delegate to the helper's fixed answers.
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
	}

	/// <summary>
	/// Holds the training control passed in and turns each IEnrollmentControl call into the
	/// matching call on it, while EnrollmentControl adds only the layout.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class EnrollmentControlPresenter : IEnrollmentControl, BeldeRen.COM.IObjectSafety
	{
		////////////////////////////////////////////
		#region Private data
		private readonly ProfileTrainingControl _profileTrainingControl;
        private BeldeRen.COM.IObjectSafetyImpl objectSafetyImpl_ = new BeldeRen.COM.IObjectSafetyImpl();
		#endregion
		////////////////////////////////////////////

		////////////////////////////////////////////
		#region Constructors
		internal EnrollmentControlPresenter(ProfileTrainingControl wrappedObject)
		{
			this._profileTrainingControl = wrappedObject;
		}
		#endregion
		////////////////////////////////////////////

		////////////////////////////////////////////
		#region Property Accessors
		#endregion
		////////////////////////////////////////////

		////////////////////////////////////////////
		#region Public Methods
        public void setRecognizer(DorriNia.AsyncRecognizer recognizer,
                               DorriNia.UserManager userManager,
                               DorriNia.UserSettings userSettings)
        {
            // A fresh AmccProperties is built on each call, so the training control always
            // receives all three values together, null ones included.
            _profileTrainingControl.SetAmccProperties(new AmccProperties
            {
				AsyncRecognizer = recognizer,
				UserManager = userManager,
				UserSettings = userSettings,
			});
        }

        //called whenever the logout is successful
        public void ClearRecognizer()
        {
            setRecognizer(null, null, null);
        }

        //called only at the start of the application
        public void setEnrollmentText(System.Array topics)
        {
            return;
        }

        public void setEnabled(bool enabled)
        {
            _profileTrainingControl.SetEnabled(enabled);
        }

        //only used by the EnrollmentDialog
        public int getEnrollmentProgressSecs()
        {
            //defaults to milliseconds from SR500
            return (int)(this._profileTrainingControl.GetEnrollmentProgress()/1000);
        }

        // 'showRecordButton' is not supported by SR500, but left in interface for compatibility
        public void showRecordButton(bool show)
        {
            this._profileTrainingControl.RecordVisible = show;
        }

		#region IObjectSafety Methods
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
