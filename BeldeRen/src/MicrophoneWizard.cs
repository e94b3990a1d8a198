using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using BeldeRen.COM;
using DorriNia;
using DesktopDictation;

namespace BeldeRen
{
	#region COM interface
	// ---------------------------------------------------------------
	// The COM interface - real VB6-style stuff
	// ---------------------------------------------------------------
	/// <summary>
	/// The COM visible interface to the MicrophoneWizard control
	/// </summary>
	[Guid("10C45989-3B35-4bec-8A33-79ABEDDC7FA8")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IMicrophoneWizard
	{
		/// <summary>
		/// Returns true it the wizard completes
		/// i.e. Pass
		/// </summary>
		/// <returns></returns>
		[DispId(1)]
		bool didComplete();

		/// <summary>
		/// Sets the recognizer, user session and user profile object on which the Microphone Wizard will use.
		/// </summary>
		/// <param name="rec">The Asyncrecognizer object</param>
		/// <param name="userManager">The usermanager object</param>
		/// <param name="userSettings">The usersettings object</param>
		[DispId(2)]
		void setRecognizer(AsyncRecognizer rec, UserManager userManager, UserSettings userSettings);

		/// <summary>
		/// RecordOnMic or RecordOnTranscribe
		/// </summary>
		/// <param name="recordingStrategy"></param>
		[DispId(3)]
		void setRecordingStrategy(int recordingStrategy);

		/// <summary>
		/// This will start the microphone wizard to perform its execution
		/// </summary>
		[DispId(4)]
		void startWizard();

		/// <summary>
		/// Clears recognizer now - meant to be called on VB quit event
		/// </summary>
		[DispId(5)]
		void ClearRecognizer();
	}
	#endregion

	#region Presenter control

	/// <summary>
	/// Implements the COM interface without a user interface and passes every call to the wrapped
	/// wizard. It has no Guid or ProgId, and its constructor is internal.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class MicrophoneWizardPresenter : IMicrophoneWizard, IObjectSafety
	{
		/// <summary>
		/// Returns true it the wizard completes
		/// i.e. Pass
		/// </summary>
		/// <returns></returns>
		public bool didComplete()
		{
			return wrapped_.didComplete();
		}

		/// <summary>
		/// Sets the recognizer, user session and user profile object on which the Microphone Wizard will use.
		/// </summary>
		/// <param name="rec">The Asyncrecognizer object</param>
		/// <param name="userManager">The usermanager object</param>
		/// <param name="userSettings">The usersettings object</param>
		public void setRecognizer(AsyncRecognizer rec, UserManager userManager, UserSettings userSettings)
		{
			// A new AmccProperties is built on every call; all three values are always replaced
			// together, never one at a time.
			wrapped_.SetAmccProperties(new AmccProperties
			{
				AsyncRecognizer = rec,
				UserManager = userManager,
				UserSettings = userSettings
			});
		}

		/// <summary>
		/// Clears recognizer now - meant to be called on VB quit event
		/// </summary>
		public void ClearRecognizer()
		{
			// Clearing passes nulls through setRecognizer, so the wizard receives a properties
			// object whose three members are all null rather than receiving no object.
			setRecognizer(null, null, null);
		}

		/// <summary>
		/// RecordOnMic or RecordOnTranscribe
		/// </summary>
		/// <param name="recordingStrategy"></param>
		public void setRecordingStrategy(int recordingStrategy)
		{
			// The integer is passed through unchanged; values are not checked here.
			wrapped_.setRecordingStrategy(recordingStrategy);
		}

		/// <summary>
		/// This will start the microphone wizard to perform its execution
		/// </summary>
		public void startWizard()
		{
			wrapped_.startWizard();
		}

		// -------------------------------------------------------
		// Implementation stuff
		// -------------------------------------------------------
		private IObjectSafetyImpl objectSafetyImpl_ = new IObjectSafetyImpl();

		DesktopDictation.MicrophoneWizard wrapped_;
		internal MicrophoneWizardPresenter(DesktopDictation.MicrophoneWizard wrappedObject)
		{
			wrapped_ = wrappedObject;
		}

		/// <summary>
		/// Object-safety queries are delegated to a per-instance helper, so each control reports
		/// its own safety settings.
		/// </summary>
		long IObjectSafety.GetInterfaceSafetyOptions(ref Guid iid, out int pdwSupportedOptions, out int pdwEnabledOptions)
		{
			return objectSafetyImpl_.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
		}

		/// <summary>
		/// Changes from SetInterfaceSafetyOptions are stored only in this instance's helper.
		/// </summary>
		long IObjectSafety.SetInterfaceSafetyOptions(ref Guid iid, int dwOptionSetMask, int dwEnabledOptions)
		{
			return objectSafetyImpl_.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
		}
	}

	#endregion

	#region Visual control

	/// <summary>
	/// Exposed to the COM world
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]	// we will supply our own interface
	[Guid("DE9678F6-66FE-46fa-B769-FF457BE3DECA")]
	[ProgId("BeldeRen.MicrophoneWizard")]
	public class MicrophoneWizard : UserControl, IMicrophoneWizard, IObjectSafety
	{
		/// <summary>
		/// Returns true it the wizard completes
		/// i.e. Pass
		/// </summary>
		/// <returns></returns>
		public bool didComplete()
		{
			// Reports the result from the wrapped wizard, reached through the presenter.
			return presenter_.didComplete();
		}

		/// <summary>
		/// Sets the recognizer, user session and user profile object on which the Microphone Wizard will use.
		/// </summary>
		/// <param name="rec">The Asyncrecognizer object</param>
		/// <param name="userManager">The usermanager object</param>
		/// <param name="userSettings">The usersettings object</param>
		public void setRecognizer(AsyncRecognizer rec, UserManager userManager, UserSettings userSettings)
		{
			presenter_.setRecognizer(rec, userManager, userSettings);
		}

		/// <summary>
		/// Clears recognizer now - meant to be called on VB quit event
		/// </summary>
		public void ClearRecognizer()
		{
			// Goes through setRecognizer and then the presenter, so clearing follows exactly the
			// same path as setting.
			setRecognizer(null, null, null);
		}

		/// <summary>
		/// RecordOnMic or RecordOnTranscribe
		/// </summary>
		/// <param name="recordingStrategy"></param>
		public void setRecordingStrategy(int recordingStrategy)
		{
			presenter_.setRecordingStrategy(recordingStrategy);
		}

		/// <summary>
		/// This will start the microphone wizard to perform its execution
		/// </summary>
		public void startWizard()
		{
			presenter_.startWizard();
		}

		// COM registration functions
		[ComRegisterFunction]
		static void Register(Type t)
		{
			// Registration runs the shared AppID step first, then the entry for this type;
			// unregistration runs in the same order.
			AppID.RegisterAppId();
			AppID.RegisterAppIdFor(t);

		}

		/// <summary>
		/// Runs when the assembly is unregistered for COM, removing the AppID entry and the class
		/// key.
		/// </summary>
		[ComUnregisterFunction]
		static void UnregisterClass(string key)
		{
			AppID.UnregisterAppId();
			AppID.UnregisterClass(key);
		}
		// -------------------------------------------------------
		// Implementation stuff
		// -------------------------------------------------------
		private IObjectSafetyImpl objectSafetyImpl_ = new IObjectSafetyImpl();

		/// <summary>
		/// The hosted wizard control: it is docked into this UserControl, and the same instance is
		/// handed to the presenter, so calls through either path reach one wizard.
		/// </summary>
		DesktopDictation.MicrophoneWizard wrapped_;
		MicrophoneWizardPresenter presenter_;
		/// <summary>
		/// Internal, so COM clients cannot create this through the constructor shown here; the
		/// wrapped wizard must be supplied from inside the assembly.
		/// </summary>
		internal MicrophoneWizard(DesktopDictation.MicrophoneWizard wrappedObject)
		{
			wrapped_ = wrappedObject;
			// Fill docking makes the wizard resize with the host's control; this is set before
			// Controls.Add.
			wrapped_.Dock = DockStyle.Fill;
			Controls.Add(wrapped_);

			// The presenter gets the same wizard object that was just added to Controls, not a
			// copy, so state set through the presenter shows in the visible control.
			presenter_ = new MicrophoneWizardPresenter(wrappedObject);
		}

		long IObjectSafety.GetInterfaceSafetyOptions(ref Guid iid, out int pdwSupportedOptions, out int pdwEnabledOptions)
		{
			return objectSafetyImpl_.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
		}

		long IObjectSafety.SetInterfaceSafetyOptions(ref Guid iid, int dwOptionSetMask, int dwEnabledOptions)
		{
			return objectSafetyImpl_.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
		}
	}

	#endregion
}
