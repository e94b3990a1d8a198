/*
 * Presents the floating dictation pill to COM clients and relays its quit request back to them as
 * a COM event. The constructor builds one pill controller, either a WPF controller with a
 * WpfPillForm or a PresenceCtrl shown in a PresenceFloatingFrm, and wires it to the dictation
 * control. Every later call picks the matching window through IsWPF. Show and Hide set the flag
 * that setRecognizer reads before starting first-time enrollment, and they swap the notification
 * display between the pill and a default one. The position setters marshal onto the window's own
 * thread.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using DorriNia;
using BeldeRen.COM;
using DesktopDictation;
using DesktopDictation.DictationTarget;
using DesktopDictation.Enrollment;
using DesktopDictation.Extensions;
using DesktopDictation.NotificationDisplay;
using DesktopDictation.Pill;
using DesktopDictation.ScreenPresence;
using System.Windows;

namespace BeldeRen
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IControlBarEvents))]
	[ComVisible(true)]
	[ProgId("BeldeRen.ControlBar")]
	[Guid("A5E8314E-3F73-4a40-873E-34557048768B")]
	public class ControlBar : StandardOleMarshalObject, IControlBar, BeldeRen.COM.IObjectSafety
	{
		#region public delegates
		/// <summary>
		/// Parameterless signature of the Quit event, which ComSourceInterfaces exposes to COM
		/// sinks through IControlBarEvents.
		/// </summary>
		public delegate void QuitEventHandler();
		#endregion

		#region private data
		private readonly IObjectSafetyImpl _objectSafetyImpl = new IObjectSafetyImpl();
		private UserManager _userManager;
		private readonly DictationControl _dictationControl;
		private readonly ToolsFormCollection _toolsFormCollection;
		private UserSettings _userSettings;
		/// <summary>
		/// Set by Show and cleared by Hide; setRecognizer starts the initial setup sequence only
		/// while it is true.
		/// </summary>
		private bool _showPillAndOtherForms;
		private QuitEventHandler _quit;
		#endregion

		#region properties
		internal PresenceFloatingFrm PresenceForm { get; private set; }
		internal WpfPillForm WpfPillFloatingForm { get; private set; }
		internal WpfPillCtrl WpfPillView { get; private set; }
		internal IPillController PillController { get; private set; }
		/// <summary>
		/// True only when the WPF controller was chosen. The Form path leaves WpfPillFloatingForm
		/// null and the WPF path leaves PresenceForm null, so members branch on this.
		/// </summary>
		internal bool IsWPF { get { return this.PillController is WpfPillController; } }
		public bool IsShown { get { return _showPillAndOtherForms; } }
		private ApplicationMonitor ApplicationMonitor { get { return _dictationControl == null ? null : _dictationControl._appMonitor; } }
		private FluencyFormFactory FluencyFormFactory { get { return _toolsFormCollection == null ? null : _toolsFormCollection.FluencyFormFactory; } }

		#endregion

		#region constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public ControlBar(RecordingControl recCtrl, DictationControl dictationControl, ToolsFormCollection toolsForm)
		{
			// If any argument is null, the constructor returns at once and leaves PillController
			// and both windows null. The other members dereference them, so they need non-null
			// construction arguments.
			if(recCtrl == null || dictationControl == null || toolsForm == null)
				return;
			_dictationControl = dictationControl;
			_toolsFormCollection = toolsForm;

			bool isWpfPillEnabled = false;

			if (isWpfPillEnabled)
			{
				WpfPillView = new WpfPillCtrl();
				var vm = new WpfPillCtrlViewModel();
				WpfPillView.DataContext = vm;
				var wpfPillController = new WpfPillController(vm, recCtrl._recordingState, dictationControl._fieldManagerGoToSleep._fieldManagerGoToSleep);
				PillController = wpfPillController;
			}
			else
			{
				PillController = new DesktopDictation.ScreenPresence.PresenceCtrl(recCtrl._recordingState, dictationControl._fieldManagerGoToSleep._fieldManagerGoToSleep);
			}
			// FluencyFormFactory is read through _toolsFormCollection, which is why that field is
			// assigned before this point.
			PillController.SetFluencyFormFactory(FluencyFormFactory);
			PillController.SetDictationControl(dictationControl._dictationControl, dictationControl._appMonitor);
			PillController.TargetBarDeactivated += (e, t) => dictationControl._dictationControl.TargetWindow = IntPtr.Zero;

			// The window type follows the controller type, which keeps IsWPF and the non-null
			// window in step.
			if (PillController is PresenceCtrl)
				PresenceForm = new PresenceFloatingFrm((PresenceCtrl)PillController);
			else
				WpfPillFloatingForm = new WpfPillForm(WpfPillView);

			PillController.Quit += PillController_Quit;
			// Subscribes to a static event, which holds a reference to this instance for as long
			// as the subscription lasts.
			DesktopDictation.Extensions.AsyncRecognizerExtensions.ResumeRecordingError += AsyncRecognizerExtension_ResumeRecordingError;
		}

		public void SetFluencyEditor(FluencyEditor editor)
		{
			PillController.SetFluencyEditorWindow(editor._fluencyEditorWindow);
		}

		public void SetAvailableCommands(AvailableCommands availCmds)
		{
			PillController.SetWhatCanISayForm(availCmds.whatCanISayForm_);
		}

		/// <summary>
		/// On a resume-recording error, the pill window is queued for a return to normal state and
		/// shown on its own UI thread through BeginInvoke, and then the controller starts flashing.
		/// </summary>
		private void AsyncRecognizerExtension_ResumeRecordingError(object sender, EventArgs e)
		{
			if (IsWPF)
			{
				/// Note that this behavior is different for the Form versus the WPF window as that was the original design
				if (WpfPillFloatingForm.WindowState == WindowState.Normal)
				{
					WpfPillFloatingForm.Dispatcher.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate
					{
						WpfPillFloatingForm.WindowState = WindowState.Normal;
						WpfPillFloatingForm.Show();
					}));
				}
			}
			else
			{
				if (PresenceForm.WindowState == System.Windows.Forms.FormWindowState.Minimized)
					PresenceForm.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate
					{
						PresenceForm.WindowState = System.Windows.Forms.FormWindowState.Normal; PresenceForm.Show();
					}));
			}
			// Runs on the thread that raised the event, while the window restore above has only
			// been queued.
			PillController.StartFlashing();
		}

		public void setRecognizer(DorriNia.AsyncRecognizer recognizer,
							   DorriNia.UserManager userManager,
							   DorriNia.UserSettings userSettings)
		{
			_userManager = userManager;
			_userSettings = userSettings;
			// The controller receives the values, nulls included, before any of the checks below,
			// so clearing still reaches it.
			PillController.SetRecognizer(recognizer, userManager, userSettings);
			PillController.SetDisplayText(_userSettings.GetLoginName(recognizer, userManager));

			if (!_showPillAndOtherForms) return;

			//do the below if login succeeds; 
			if (userSettings == null || recognizer == null || userManager == null) return;

			//did login succeed?
			if (recognizer.getSpeakerId() != userSettings.getSpeakerId()) return;

			//Show InitialSetup Dialog Sequence
			showInitialSetupDialogSequence();
		}

		public void ClearRecognizer()
		{
			setRecognizer(null, null, null);
		}

		private void showInitialSetupDialogSequence()
		{
			// Reads DD.initialSetupComplete from user settings with false passed as the fallback,
			// and starts first-time enrollment when the result is false.
			if (!IsInitialSetupComplete())
			{
				// Uses the user manager and settings stored by setRecognizer just before this
				// call.
				new EnrollmentManager(ApplicationMonitor, FluencyFormFactory, _userManager, _userSettings).BeginFirstTimeEnrollment();
			}
		}

		private bool IsInitialSetupComplete()
		{
			return _userSettings.getBoolProperty("DD.initialSetupComplete", false);
		}

		public void Show()
		{
			_showPillAndOtherForms = true;
			//Assume if I show this that here is where the notification pops up
			Notification.NotificationDisplay = new PillNotificationDisplay(PillController);
			if (IsWPF)
			{
				WpfPillFloatingForm.Show();
			}
			else
			{
				PresenceForm.Show();
			}
		}

		public void Hide()
		{
			_showPillAndOtherForms = false;
			// close any visible alerts
			Notification.CloseVisibleAlerts();
			// stop attempting to show notificatons
			Notification.NotificationDisplay = new DefaultNotificationDisplay();

			if (IsWPF)
			{
				WpfPillFloatingForm.Hide();
			}
			else
			{
				PresenceForm.Hide();
			}
		}

		public System.Windows.Forms.Form GetForm()
		{
			return PresenceForm;
		}

		/// <summary>
		/// Disposes the Form or closes the WPF window, whichever exists, and then disposes the
		/// controller.
		/// </summary>
		public void Dispose()
		{
			if (PresenceForm != null)
			{
				PresenceForm.Dispose();
			}

			if (WpfPillFloatingForm != null)
				WpfPillFloatingForm.Close();

			PillController.Dispose();
		}

		public int GetLeftPosition()
		{
			if (IsWPF)
				return (int)WpfPillFloatingForm.Left;
			else
				return PresenceForm.Left;
		}

		public int GetTopPosition()
		{
			if (IsWPF)
				return (int)WpfPillFloatingForm.Top;
			else
				return PresenceForm.Top;
		}

		/// <summary>
		/// The change is queued on the window's own thread with BeginInvoke. The call therefore
		/// returns before the window moves, and a GetLeftPosition right after may still return the
		/// old value.
		/// </summary>
		public void SetLeftPosition(int left)
		{
			if (IsWPF)
				this.WpfPillFloatingForm.Dispatcher.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate
				{
					WpfPillFloatingForm.Left = left;
				}));
			else
				PresenceForm.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate
				{
					PresenceForm.Left = left;
				}));
		}

		public void SetTopPosition(int top)
		{
			if (IsWPF)
				this.WpfPillFloatingForm.Dispatcher.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate
				{
					WpfPillFloatingForm.Top = top;
				}));
			else
				PresenceForm.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate
				{
					PresenceForm.Top = top;
				}));
		}

		#endregion
		////////////////////////////////////////////
		#region Public methods


		public event QuitEventHandler Quit
		{
			// Synchronized locks the instance, so adds and removes from different threads cannot
			// lose a handler while the delegate is being combined.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _quit += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _quit -= value; }
		}
		#endregion
		////////////////////////////////////////////		

		////////////////////////////////////////////
		#region Private methods


		private void PillController_Quit(object sender, EventArgs e)
		{
			try
			{

				// fire the C++ Quit event
				QuitEventHandler quit = _quit;
				if (quit != null)
					quit();

			}
			catch
			{
				// Don't let an exception propagate back to our object that fired us.
			}
		}
		#endregion
		////////////////////////////////////////////

		////////////////////////////////////////////
		#region Private static Methods



		[ComRegisterFunction]
		private static void Register(Type t)
		{
			AppID.RegisterAppId();
			AppID.RegisterAppIdFor(t);
		}

		[ComUnregisterFunction]
		private static void UnregisterClass(String key)
		{
			AppID.UnregisterAppId();
			AppID.UnregisterClass(key);
		}
		#endregion
		////////////////////////////////////////////

		#region IObjectSafety Methods
		long BeldeRen.COM.IObjectSafety.GetInterfaceSafetyOptions(ref Guid iid, out int pdwSupportedOptions, out int pdwEnabledOptions)
		{
			return _objectSafetyImpl.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
		}
		long BeldeRen.COM.IObjectSafety.SetInterfaceSafetyOptions(ref Guid iid, int dwOptionSetMask, int dwEnabledOptions)
		{
			return _objectSafetyImpl.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
		}
		#endregion
	}
}
