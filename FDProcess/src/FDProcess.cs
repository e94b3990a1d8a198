/*
 * Runs as a helper window that takes commands from a window titled FDLauncher and drives a
 * CAMCUILibApplication for dictation. Commands arrive as WM_COPYDATA, are copied into CSstr
 * objects and queued, and a posted private message then drains one item per post on the window
 * thread. Recognized text from the library goes through the same queue-then-post path before being
 * sent back with WM_COPYDATA. The first keepalive message starts a timer that posts a check. If
 * keepalives stop and the launcher window is gone or has changed, the library is disposed and the
 * application exits.
 */
using System;
using DesktopDictation;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Timers;
using System.Windows.Forms;
using AMCUILibApplication;

namespace FDProcess
{
	public class FDProcess : Form
	{
		/// <summary>
		/// Each ByValTStr field below holds at most 255 UTF-16 characters plus a terminator. It
		/// takes 512 bytes, and longer strings are cut off when marshalled.
		/// </summary>
		private const int wstrlen = 256;

		private static string FDLauncherTitle = "FDLauncher";
		private static string FDProcessTitle = "FDProcess_epviewer";
		
		[System.Security.SuppressUnmanagedCodeSecurity()]
		internal class NativeMethod
		{
			[DllImport("user32.dll", SetLastError=true, CharSet=CharSet.Auto, ExactSpelling = false, EntryPoint="SendMessage")]
			public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref COPYDATASTRUCT lParam);
			
			[DllImport("user32.dll", SetLastError=true, CharSet = CharSet.Auto)]
			public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
			
			[DllImport("user32.dll")]
			public static extern IntPtr PostMessage(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam);
		}
		
		internal struct COPYDATASTRUCT {
		    public IntPtr dwData;
		    public int cbData;
		    public IntPtr lpData;
		}

		internal const int WM_COPYDATA = 0x004A;
		internal const int WM_USER = 0x0400;
		/// <summary>
		/// These private messages are posted only to this window, so queued work and timer checks
		/// run on the window thread rather than on the caller's thread.
		/// </summary>
		internal const int WM_PROCESS_PENDING = WM_USER + 1;
		internal const int WM_PROCESS_RECOGNIZED = WM_USER + 2;
		internal const int WM_PROCESS_CHECKKEEPALIVE = WM_USER + 3;

		// inter Process Message Structure
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		internal struct S1Str
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=wstrlen)]
			public string Message1;
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		internal struct S1Str1Dw
		{
			public int dw1;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=wstrlen)]
			public string Message1;
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		internal struct S4Str
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=wstrlen)]
			public string Message1;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=wstrlen)]
			public string Message2;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=wstrlen)]
			public string Message3;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=wstrlen)]
			public string Message4;
		}

		internal struct S1Dw
		{
			public int dw1;
		}

		private System.ComponentModel.IContainer components;
		private RichTextBox textBox;
		private CAMCUILibApplication amcuiApp = null;
		/// <summary>
		/// Reset to 0 on init and login, and set to the window handle given by msg_start_recog.
		/// </summary>
		private int targetHandle = 0;
		private static System.Timers.Timer aTimer;

		private IntPtr hPairTargetWnd = IntPtr.Zero;
		/// <summary>
		/// Filled by the WM_COPYDATA handler. Each enqueue is paired with one WM_PROCESS_PENDING
		/// post, and each post dequeues one command.
		/// </summary>
		private ConcurrentQueue<CSstr> messageQueue = new ConcurrentQueue<CSstr>();
		/// <summary>
		/// Filled by the library callback. A ConcurrentQueue lets it enqueue from any thread before
		/// the posted message moves processing onto the window thread.
		/// </summary>
		private ConcurrentQueue<string> recognizedTextQueue = new ConcurrentQueue<string>();
		private object timeLock = new object();
		private DateTime lastKA;
		/// <summary>
		/// The keepalive limit in seconds, checked every timeoutCheckMSec. A value of zero or less
		/// disables the check entirely.
		/// </summary>
		private int timeoutSec = 8;
		private int timeoutCheckMSec = 9000;
		/// <summary>
		/// Static, so the timer lambda can post to this window. timerSet ensures the Elapsed
		/// handler is attached only on the first msg_alive.
		/// </summary>
		private static IntPtr hThis = IntPtr.Zero;
		private static bool timerSet = false;

		public FDProcess()
		{
			InitializeComponent();

			Text = FDProcessTitle;
			// The timer is created here but only started when the first msg_alive arrives.
			aTimer = new System.Timers.Timer(timeoutCheckMSec);

		}

		/// <summary>
		/// The body is empty, so every status call has no visible effect. It is also handed to each
		/// CSstr as its txcb callback.
		/// </summary>
		private void textD(string sr, string tx = "")
		{
		}

		/// <summary>
		/// Hooked up as the library's recognized-text handler. Posting instead of sending directly
		/// defers the WM_COPYDATA reply to WndProc.
		/// </summary>
		private void queueRecognizedTxt(int code, string txt)
		{
			recognizedTextQueue.Enqueue(txt);
			FDProcess.NativeMethod.PostMessage(this.Handle, WM_PROCESS_RECOGNIZED, IntPtr.Zero, IntPtr.Zero);
		}

		/// <summary>
		/// Takes one queued string per WM_PROCESS_RECOGNIZED and skips empty strings. The text is
		/// packed into an S1Str, so it is limited to 255 characters.
		/// </summary>
		private void processRecognizedText()
		{
			textD("processing recognized text", "");
			String h;
			if (recognizedTextQueue.TryDequeue(out h)) {
				if (h.Count() > 0) {
					textD(h);
					S1Str s1Str100 = new S1Str();
					s1Str100.Message1 = h;
					execFDCommand(FDMessages.msg_recog_text, s1Str100);
				}
			}
		}

		// do real job here
		protected override void WndProc(ref Message m)
		{
			S1Str dataS1str;
			S4Str dataS4str;
			S1Str1Dw dataS1str1dw;
			S1Dw dataS1dw;
			
			switch (m.Msg) {
				case WM_USER:
					// For WM_USER, the launcher puts the command code in wParam.
					FDMessages.EFDMessage e = (FDMessages.EFDMessage)(int)m.WParam;
					switch (e) {
						case FDMessages.EFDMessage.msg_alive:
							if (!timerSet) {
								// Hook up the Elapsed event for the timer. 
								hThis = this.Handle;
								aTimer.Elapsed += new ElapsedEventHandler((object sender, ElapsedEventArgs pe) => {
									timedEvent(sender, pe, hThis );
								});
								timerSet = true;
								// Have the timer fire repeated events (true is the default)
								aTimer.Enabled = true;
								aTimer.AutoReset = true;
								// Start the timer
								aTimer.Start();
							}
							// The keepalive timestamp is written here and read by the
							// WM_PROCESS_CHECKKEEPALIVE case.
							lock (timeLock) {
								lastKA = System.DateTime.Now; 
							}
							SetBounds(10, 220, 450, 500);
							textD ("received", "msg_alive");
							// The launcher handle is looked up by title once and cached. Every
							// execFDCommand reply goes to this handle.
							if (hPairTargetWnd == IntPtr.Zero) {
								// inter process messages
								hPairTargetWnd = FDProcess.NativeMethod.FindWindow(null, FDLauncherTitle);
								if (hPairTargetWnd == IntPtr.Zero) {
									textD(" could'nt find FDLauncher");
								} else {
									textD("found FDLauncher");
								}
							}
							execFDCommand(FDMessages.msg_your_pid);
							break;
						
						case FDMessages.EFDMessage.msg_init:
							textD("received", "msg_init");
							// init UILIB
							try {
								// If the constructor throws, the exception is written to the
								// console and the assignment never happens. amcuiApp then stays
								// null, or keeps any earlier instance, and that decides the
								// success or failure reply below.
								amcuiApp = new CAMCUILibApplication();
								targetHandle = 0;
							}
							catch (Exception ex) {
								ex.ToString();
								Console.Write(ex.ToString());
							}
							if (amcuiApp!= null ) {
								amcuiApp.handleRecognizedTxt = new CAMCUILibApplication.recognizedTxtD(queueRecognizedTxt);
								execFDCommand(FDMessages.msg_init_success);
								this.Text = this.Text + " CUILIB: " + amcuiApp.getVersion();
							} else {
								execFDCommand(FDMessages.msg_init_failed);
								this.Text = this.Text + " -- ERRORR -- cannot initialize CUILIB ";
							}
							break;
							
						case FDMessages.EFDMessage.msg_exit:
							textD("recieved exit signal");
							if (amcuiApp != null) {
								amcuiApp.Dispose();
								amcuiApp = null;
							} else {
								textD("CUILIB is not initialized");
							}
							Application.Exit();
							break;
					}

					break;
				case WM_PROCESS_PENDING:
					CSstr cm;
					if ( messageQueue.TryDequeue(out cm )) {
						if (cm.command == FDMessages.msg_login) {
							textD("received", "msg_login");
							// Login needs exactly four strings, which only the S4Str payload
							// supplies. If the library is missing, login stays 0 and
							// msg_login_failed is sent. With any other count, no reply is sent.
							if (cm.message.Count() == 4) {
								int login = 0;
								if (amcuiApp!= null) {
									login = amcuiApp.login(cm.message[0],cm.message[1], cm.message[2],cm.message[3]);
								} else {
									textD("CUILIB is not initialized");
								}
								if (login > 0) {
									execFDCommand(FDMessages.msg_login_success);
									textD(" - login success");
								} else {
									execFDCommand(FDMessages.msg_login_failed);
									textD(" - login failed");
								}
							}
							targetHandle = 0;
						}
						else if (cm.command == FDMessages.msg_start_recog) {
							// Needs one int and one string, the shape produced from an S1Str1Dw
							// payload.
							if (cm.data.Count() == 1 && cm.message.Count() == 1) {
								textD("received", "msg_start_recog");
								
								if (amcuiApp != null) {
									textD("setting dictation target");
									Logging.writeLine(" === setDictationTarget");

									amcuiApp.setDictationTarget2(cm.data[0],
										cm.message[0]);
									
									targetHandle = cm.data[0];
								} else {
									textD("CUILIB is not initialized");
								}
							}
						}
						else if (cm.command == FDMessages.msg_show_windows) {
							if (cm.data.Count() == 1) {
								textD("received", "msg_show_windows");
								if (amcuiApp != null) {
									amcuiApp.showHideControlBar(cm.data[0]);
								} else {
									textD("CUILIB is not initialized");
								}
							}
						}
					}
					break;
				case WM_PROCESS_RECOGNIZED:
					processRecognizedText();
					break;

				case WM_PROCESS_CHECKKEEPALIVE:
					// For example, if the last keepalive was 10 s ago, that exceeds the 8 s limit.
					// The process then exits only if no FDLauncher window exists or its handle
					// differs from the cached one. While the same launcher window remains, a late
					// keepalive does not end the process.
					if (timeoutSec > 0) {
						TimeSpan limit = new TimeSpan(0, 0, timeoutSec);
						TimeSpan passed;
						lock (timeLock) {
							DateTime now = System.DateTime.Now;
	    					passed = now.Subtract( lastKA);
						}
						if (passed.CompareTo(limit) > 0) {
							IntPtr hCurrentFDLauncher =
								FDProcess.NativeMethod.FindWindow(null, FDLauncherTitle);
							if (hCurrentFDLauncher == IntPtr.Zero || hCurrentFDLauncher != hPairTargetWnd)
							{
								if (amcuiApp != null) {
									amcuiApp.Dispose();
									amcuiApp = null;
								} else {
									textD("CUILIB is not initialized");
								}
								Application.Exit();
							}
						} else {
							textD("check keepalive ", passed.ToString()+" "+limit.ToString());
						}
					}
					break;
				case WM_COPYDATA:
					// dwData carries the command code. The payload layout is inferred only from
					// cbData: S1Str is 512 bytes, S4Str is 2048, S1Str1Dw is 516 and S1Dw is 4.
					// Any other size is ignored.
					FDProcess.COPYDATASTRUCT cds =(FDProcess.COPYDATASTRUCT)m.GetLParam(typeof(FDProcess.COPYDATASTRUCT));
					if (cds.cbData == Marshal.SizeOf(typeof(S1Str))) {
						dataS1str = getStruct<S1Str>(cds);
						cm = new CSstr(cds.dwData, new CSstr.txcb(this.textD));
						cm.Add(dataS1str.Message1);
						messageQueue.Enqueue(cm);
						FDProcess.NativeMethod.PostMessage(this.Handle, WM_PROCESS_PENDING, IntPtr.Zero, IntPtr.Zero);
					} else if (cds.cbData == Marshal.SizeOf(typeof(S4Str))) {
						dataS4str = getStruct<S4Str>(cds);
						cm = new CSstr(cds.dwData, new CSstr.txcb(this.textD));
						cm.Add(dataS4str.Message1);
						cm.Add(dataS4str.Message2);
						cm.Add(dataS4str.Message3);
						cm.Add(dataS4str.Message4);
						messageQueue.Enqueue(cm);
						FDProcess.NativeMethod.PostMessage(this.Handle, WM_PROCESS_PENDING, IntPtr.Zero, IntPtr.Zero);
					} else if (cds.cbData == Marshal.SizeOf(typeof(S1Str1Dw))) {
						dataS1str1dw = getStruct<S1Str1Dw>(cds);
						cm = new CSstr(cds.dwData, new CSstr.txcb(this.textD));
						cm.Add(dataS1str1dw.Message1);
						cm.AddInt(dataS1str1dw.dw1);
						messageQueue.Enqueue(cm);
						FDProcess.NativeMethod.PostMessage(this.Handle, WM_PROCESS_PENDING, IntPtr.Zero, IntPtr.Zero);
					} else if (cds.cbData == Marshal.SizeOf(typeof(S1Dw))) {
						dataS1dw = getStruct<S1Dw>(cds);
						cm = new CSstr(cds.dwData, new CSstr.txcb(this.textD));
						cm.AddInt(dataS1dw.dw1);
						messageQueue.Enqueue(cm);
						FDProcess.NativeMethod.PostMessage(this.Handle, WM_PROCESS_PENDING, IntPtr.Zero, IntPtr.Zero);
					}
					break;
			}
			
			// Every message, handled or not, still reaches the base Form handler.
			base.WndProc(ref m);
		}

		/// <summary>
		/// Runs on a timer thread and only posts a message, so the keepalive check itself runs in
		/// WndProc on the window thread.
		/// </summary>
		private static void timedEvent(Object source, ElapsedEventArgs e, System.IntPtr handle)
		{
			FDProcess.NativeMethod.PostMessage(handle, WM_PROCESS_CHECKKEEPALIVE, IntPtr.Zero, IntPtr.Zero);
		}


		/// <summary>
		/// Copies the sender's buffer into a managed struct. lpData is only valid during
		/// WM_COPYDATA handling, which is why the values are moved into a CSstr before the handler
		/// returns.
		/// </summary>
		private T getStruct<T>(FDProcess.COPYDATASTRUCT cds)
		{
			T value =
				(T)Marshal.PtrToStructure(cds.lpData, typeof(T));
			return value;
		}

		/// <summary>
		/// Commands without a payload still send an empty 512-byte S1Str.
		/// </summary>
		private bool execFDCommand(int command)
		{
			return execFDCommand<S1Str>(command, new S1Str());
		}

		/// <summary>
		/// Marshals msg into an unmanaged buffer and sends it to the cached launcher window with
		/// SendMessage. SendMessage blocks until the receiver returns, so the buffer can be freed
		/// in finally right afterward. The method returns true when the receiver's result is
		/// nonzero.
		/// </summary>
		private bool execFDCommand<MSGSTR>(int command, MSGSTR msg)
		{
			int len = Marshal.SizeOf(msg);
			IntPtr strPtr = Marshal.AllocHGlobal(len);
			IntPtr result = IntPtr.Zero;
			try {
				Marshal.StructureToPtr(msg, strPtr, true);
				FDProcess.COPYDATASTRUCT cds;
				cds.dwData = (IntPtr)command;
				cds.cbData = len;
				cds.lpData = strPtr;
				// wParam carries this window's handle to the receiver.
				result = FDProcess.NativeMethod.SendMessage(hPairTargetWnd, FDProcess.WM_COPYDATA, this.Handle, ref cds);
			
			}
			finally {
				Marshal.FreeHGlobal(strPtr);
			}
			return result != IntPtr.Zero;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.textBox = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.Location = new System.Drawing.Point(12, 26);
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(418, 371);
			this.textBox.TabIndex = 1;
			this.textBox.Text = "";
			// 
			// FDProcess
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(442, 417);
			this.Controls.Add(this.textBox);
			this.Name = "FDProcess";
			this.Text = "FDProcess";
			this.ResumeLayout(false);

		}
	}
}
