using AppSettings = DesktopDictation.AppSettings;
using FormClosedEventHandler = BeldeRen.FormClosedEventHandler;
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using BeldeRen;

using DorriNia;
using DesktopDictation;
using DesktopDictation.Extensions;
using FDConstants;

namespace AMCUILibApplication
{
    /// <summary>
    /// Owns the single CAMCUILibApplication for the life of the UI thread; the message loop ends
    /// when the control bar form, set as MainForm, closes.
    /// </summary>
    public class MyApplicationContext : ApplicationContext
    {
        CAMCUILibApplication app_;
        public MyApplicationContext()
        {

            app_ = new CAMCUILibApplication();

            // The control bar form is the main form, so closing it ends Application.Run and raises
            // ThreadExit.
            MainForm = app_.GetMainForm();

            ThreadExit += new EventHandler(MyApplicationContext_ThreadExit);

            // start the autologin process, this is async and
            // will not hang the application request, when it connects
            // the _isReady function will work and return true to the external app
            try
            {
                // A failed login attempt is only logged; the context still starts and isReady
                // keeps returning 0 until a recognizer connects.
                app_.autoLogin();
            }
            catch (Exception e)
            {
                Logging.writeLine("AutoLogin failed: ", e);
            }
        }

        void MyApplicationContext_ThreadExit(object sender, EventArgs e)
        {
            Logging.writeLine("ApplicationContext - Exiting Thread");

            // The constructor can fail before app_ is assigned, so this guard keeps a second
            // exception out of the exit path.
            if (app_ != null)
            {
                // Dispose runs here on the UI thread after the message loop has stopped, and it
                // ignores every later call.
                app_.Dispose();
            }

            Logging.writeLine("ApplicationContext - Thread Exited");
        }
    }

    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {

            MyApplicationContext context = null;

            // Any exception escaping startup or the message loop is shown to the user and logged,
            // and then Main returns normally.
            try
            {
                DDCaptureLogger logger = new DDCaptureLogger();
                logger.setLogFile();
                Logging.Logger = logger;

                // configure the logger
                log4net.Config.XmlConfigurator.Configure();
                
                Logging.writeLine("ENTERING Program.Main()");

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // These handlers are attached before the context is built, so errors thrown while
                // building the UI are logged too.
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnGuiUnhandedException);
                AppDomain.CurrentDomain.UnhandledException += new System.UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                // CatchException sends UI-thread exceptions to OnGuiUnhandedException rather than
                // ending the process.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                context = new MyApplicationContext();
                Application.Run(context);
                Logging.writeLine("Application.Run returned");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Logging.writeLine("Program.Main()", ex);
            }

            Logging.writeLine("Program.Main() ended");
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject can be any thrown object, not only an Exception, so anything else
            // gets only a fixed message.
            if (e.ExceptionObject is Exception)
            {
                LogUnhandledException("CurrentDomainUnhandledException", e.ExceptionObject as Exception, false);
            }
            else
            {
                // Logging may itself fail while the process is going down, and an exception thrown
                // here would have nowhere to go.
                try
                {
                    Logging.writeLine("Unknown unhandled exception");
                }
                catch
                {
                }
            }
        }

        static void OnGuiUnhandedException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            LogUnhandledException("OnGuiUnhandedException", e.Exception, true);
        }

        /// <summary>
        /// The flag gui is true only for UI-thread exceptions; just those show a message box,
        /// because the AppDomain handler may run on a thread with no message loop.
        /// </summary>
        static void LogUnhandledException(string location, Exception ex, bool gui)
        {
            // this is a huge hack, but it will do
            // We have this case where we will get this exception as a result of some notification
            // due to some weird programming err in IE notifying a window that no longer exists
            // There's not much we can do about it since it's being caused somewhere outside of this app
            // But, we don't want this app to seem like it's throwing exceptions because it's not
            // so don't log this exception or tell anyone about it

            if (ex is COMException && ((COMException)ex).ErrorCode == -2147417843)
            {
                // skip this exception
                return;
            }

            // Showing a message box pumps messages, which can raise another UI exception and call
            // this method again; that failure is swallowed.
            try
            {
                Logging.writeLine(location, ex);
                if (gui)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            catch (Exception)
            {
                // this might throw an exception because it's a recursive function
                // but we couldn't do anything better anyway so just ignore it
            }
        }
    }

    /// <summary>
    /// This class binds all the necessary EvnoRexCaptureUI parts together
    /// You don't really have to use this class, but it saves you writing
    /// four lines of code in every app and it provides a simple interface
    /// for dictation, login, and showing the control bar
    /// </summary>
    /// 
    public class CAMCUILibApplication : IDisposable
    {

        private EvnoRexCaptureUI amcui;
        private ToolsFormCollection toolsForm;
        private DictationControl dictationControl;
        private ProcessingDictationDisplay spinner;
        private ControlBar controlBar;
        private LoginManager loginManager;
        private FluencyEditor editor;
        private RecordingControl recCtrl;
        readonly private object disposeLocker_ = new object();
        /// <summary>
        /// Disposing is true only while Dispose is running its cleanup steps, and IsDisposed
        /// becomes true even when a step fails.
        /// </summary>
        public bool Disposing { get; private set; }
        public bool IsDisposed { get; private set; }

        // delegate declaration
        public delegate void recognizedTxtD(int code, string txt);

        // delegate instance
        public recognizedTxtD handleRecognizedTxt;

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        public static extern IntPtr PostMessage(int hwnd, uint wMsg, IntPtr wParam, IntPtr lParam);



        DorriNia.AsyncRecognizer m_AsyncRecognizer;
        /// <summary>
        /// Counts tool windows that are open at this moment; while it is above zero, dictation has
        /// no target window.
        /// </summary>
        int m_nFormsOpen;

        public CAMCUILibApplication()
        {
            // Only the exact setting value "Y" turns the editor off, so editor stays null and
            // every use of it must check for that.
            bool bDisableAME = AppSettings.get("DisableAME", "N") == "Y";

            DDCaptureLogger logger = new DDCaptureLogger();
            logger.setLogFile();
            Logging.Logger = logger;
            
            // configure the logger
            log4net.Config.XmlConfigurator.Configure();

            Logging.writeLine(" === instantiating AMCUILib application context");

            // When a step fails here, the later fields stay null, the error is only logged, and
            // the constructor still returns.
            try
            {
                amcui = new EvnoRexCaptureUI();
                loginManager = new LoginManager();
                dictationControl = new DictationControl();
                toolsForm = new ToolsFormCollection();
                recCtrl = new RecordingControl();

                spinner = new ProcessingDictationDisplay(dictationControl);

                // create the ctrl bar
                controlBar = new ControlBar(recCtrl, dictationControl, toolsForm);

                // We don't show the taskbar icon anymore when logging in.
                ((System.Windows.Forms.Form)controlBar.GetForm()).ShowInTaskbar = false;

                // If the editor is created, the control bar gets it too, so closing the control
                // bar also affects the editor.
                if (false == bDisableAME)
                {
                    editor = new FluencyEditor(dictationControl);

                    // add fluenteditor to the toolsformcollection
                    controlBar.SetFluencyEditor(editor);
                }

                // connect the various parts together
                toolsForm.SetLoginManager(loginManager);
                toolsForm.SetRecordingControl(recCtrl);

                loginManager.SetDictationControl(dictationControl);
                
                loginManager.SetControlBar(controlBar);
                loginManager.SetToolsFormCollection(toolsForm);

                // Every part gets its recognizer only when a profile becomes current, so none of
                // them has one before the first login.
                loginManager.CurrentProfileChanged += new LoginManager.CurrentProfileChangedHandler(loginManager_CurrentProfileChanged);
                toolsForm.FormOpened += new FormOpenedEventHandler(toolsForm_FormOpened);
                toolsForm.FormClosed += new FormClosedEventHandler(toolsForm_FormClosed);
                controlBar.Quit += () => Application.Exit();
                                

                bool bShowPill = AppSettings.get("MainApplication.ShowPill", false);
                controlBar.Show();

            }
            catch (Exception e)
            {
                Logging.writeLine(e.ToString());
                Console.Write(e.ToString());
            }
            Console.Write("out!\n");
        }

        void toolsForm_FormClosed(FormIdentifier formId)
        {
            // This assumes each close comes after a matching open; an extra close would push the
            // count below zero and stop isReady from ever returning 1.
            m_nFormsOpen--;
        }

        void toolsForm_FormOpened(FormIdentifier formId)
        {
            m_nFormsOpen++;
            // Opening any tool window clears the dictation target, so recognized text is not sent
            // to the outside window while a tool is in use.
            if (dictationControl != null)
            {
                IntPtr hwnd = new System.IntPtr(0);
                dictationControl.setTargetWindow(hwnd);
            }

            
            
        }

        void loginManager_CurrentProfileChanged(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {

            toolsForm.SetRecognizer(recognizer, userManager, userSettings);
            dictationControl.setRecognizer(recognizer, userManager, userSettings);
            spinner.SetRecognizer(recognizer, userManager, userSettings);
            controlBar.setRecognizer(recognizer, userManager, userSettings);
            if (editor != null)
            {
                editor.SetRecognizer(recognizer, userManager, userSettings);
            }
            recCtrl.SetRecognizer(recognizer, userManager, userSettings);

            // The stored recognizer is what isReady checks, so it stays null until the first
            // profile change. Its results go to the host through recognizer_resultFinalized.
            if (m_AsyncRecognizer != null)
                m_AsyncRecognizer.resultFinalized -= recognizer_resultFinalized;
            if (recognizer != null)
                recognizer.resultFinalized += recognizer_resultFinalized;
            m_AsyncRecognizer = recognizer;
        }
        void recognizer_resultFinalized(AsyncRecognizer rec, AsyncResult result)
        {
            // While the recognizer sleeps, no result goes to the host.
            if (rec.IsSleeping())
                return;


            try
            {
                // Only the first alternative is used; an empty list throws, and the catch below
                // logs that.
                DorriNia.AsyncResultAlternative reco =
                        (DorriNia.AsyncResultAlternative)result.getResultAlternatives()[0];

                string recognizedTxt = reco.getText();
                string fieldType = reco.getFieldType();

                int nCode = 0;

                // has to valid txt...
                if (recognizedTxt.Length > 0)
                {
                    switch (fieldType)
                    {
                        case "DICTATION":
                            {
                                nCode = (int)EFDCommand.DICTATION;
                                break;
                            }
                        case "TEXTSELECTION":
                            {
                                nCode = (int)EFDCommand.TEXTSELECTION;
                                break;
                            }
                        case "GRAMMAR":
                            {
                                nCode = (int)EFDCommand.GRAMMAR;
                                break;
                            }
                    }

                    // Field types not listed above leave nCode at 0 (NOTHING), so that text is
                    // dropped.
                    if (nCode > 0)
                    {
                        // call the delegate
                        if( null != handleRecognizedTxt )
                            handleRecognizedTxt( nCode, recognizedTxt );
                    }
                }
            }
            catch (Exception e)
            {
                Console.Write(e.ToString());
                Logging.writeLine(e.ToString());
            }
        }

        public int isReady()
        {
            bool bLocalConnected = false;
            if (m_AsyncRecognizer != null)
            {
                int nState = m_AsyncRecognizer.getConnectionState();
                Logging.writeLine(" === connectionstate " + Convert.ToString(nState));
                // A connection state of 16 is the only value counted as connected.
                if (16 == nState)
                    bLocalConnected = true;
            }

            // Example: connected with one tool window open gives the line " === bLocalConnected
            // True 1", and isReady then returns 0.
            string csLog = " === bLocalConnected " + Convert.ToString(bLocalConnected) + " " + Convert.ToString(m_nFormsOpen);

            Logging.writeLine(csLog);

            if (bLocalConnected && m_nFormsOpen == 0)
            {
                Logging.writeLine(" === isready 1");
                return 1;
            }
            else
            {
                Logging.writeLine(" === isready 0");
                return 0;
            }
        }

        /// <summary>
        /// Signs in with the launcher's user name, password, account and server address (empty
        /// ones take the configured defaults); 1 when a speaker is then logged in, 0 when the
        /// sign-in fails or nobody is logged in.
        /// </summary>
        public int login(string userName, string password, string account, string baseEndpoint)
        {
            Logging.writeLine(" === login " + userName);
            try
            {
                loginManager.Login(userName, password, account, baseEndpoint, string.Empty);
            }
            catch (Exception e)
            {
                Logging.writeLine("login failed", e);
                return 0;
            }
            return m_AsyncRecognizer != null ? 1 : 0;
        }

        public void setDictationTarget(int targetHandle)
        {
            Logging.writeLine(" === setDictationTarget");
            
            // If the application is not ready, the target is reset to handle 0 instead of leaving
            // the previous window in place.
            if (this.isReady() == 1)
            {
                IntPtr hwnd = new System.IntPtr(targetHandle);
                dictationControl.setTargetWindow(hwnd);
            }
            else
            {
                IntPtr hwnd = new System.IntPtr(0);
                dictationControl.setTargetWindow(hwnd);
			}
        }

       /// <summary>
       /// Same as setDictationTarget except that exceptions are logged instead of thrown; targetID
       /// is never used.
       /// </summary>
       public void setDictationTarget2(int targetHandle, string targetID)
        {

            Logging.writeLine(" === setDictationTarget 2 ");

            try
            {
                if (this.isReady() == 1)
                {
                    IntPtr hwnd = new System.IntPtr(targetHandle);
                    dictationControl.setTargetWindow(hwnd);
                }
                else
                {
                    IntPtr hwnd = new System.IntPtr(0);
                    dictationControl.setTargetWindow(hwnd);
                }
            }
            catch (Exception e)
            {
                Logging.writeLine(e.ToString());
            }

        }


        public Form GetMainForm()
        {
            return controlBar.GetForm();
        }

        public void autoLogin()
        {
            loginManager.autoLogin();
        }

        public void showHideControlBar(int nShow)
        {
            // Any positive value shows the bar and enables dictation; zero or a negative value
            // hides it and disables dictation.
            if (nShow > 0)
            {
                controlBar.Show();
                dictationControl.setEnabled(true);
            }
            else
            {
                controlBar.Hide();
                dictationControl.setEnabled(false);
            }
            
        }

        /// <summary>
        /// Each step has its own catch, so a failure in the first step does not stop the control
        /// bar from being disposed.
        /// </summary>
        public void _release()
        {
            try
            {
                loginManager.Stop();
            }
            catch
            {
            }

            try
            {
                controlBar.Dispose();
            }
            catch
            {
            }

            // this cleans up the UI, but doesn't release all objects (the CAMCUILibApplication class must be disposed by the calling app before the app exits)
        }

        public string getVersion()
        {
            // The version reported is the assembly version of the capture control library, not the
            // version of this program.
            Type type = typeof(DorriNia.DictationEngineInfo);
            return type.Assembly.GetName().Version.ToString();
        }

        public void Dispose()
        {
            // The lock together with IsDisposed makes repeated or concurrent calls do nothing
            // after the first one.
            lock (disposeLocker_)
            {
                if (IsDisposed)
                    return;

                try
                {
                    Disposing = true;

                    // Dictation and login are stopped before any part is disposed, so no
                    // recognizer callbacks reach parts that are already disposed.
                    try
                    {
                        dictationControl.Stop();
                    }
                    catch
                    {
                    }

                    try
                    {
                        loginManager.Stop();
                    }
                    catch
                    {
                    }

                    try
                    {
                        dictationControl.Dispose();
                    }
                    catch
                    {
                    }

                    try
                    {
                        recCtrl.Dispose();
                    }
                    catch
                    {
                    }

                    try
                    {
                        spinner.Dispose();
                    }
                    catch
                    {
                    }
                    
                    try
                    {
                        controlBar.Dispose();
                    }
                    catch
                    {
                    }


                    try
                    {
                        // editor is null when DisableAME is "Y"; the exception this throws is
                        // caught by the catch below.
                        editor.Dispose();
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    IsDisposed = true;
                    Disposing = false;
                }
            }
        }
    }
}
