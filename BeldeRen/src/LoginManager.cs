/*
 * Connects a desktop dictation client to its profile server and manages sign-in and sign-out for
 * users, both through COM calls and through UI and single-sign-on events. Every login path
 * prepares a server connection with settings-based defaults and proxy values, and then passes it
 * to attemptLogin. attemptLogin may run a password-change policy check before the recognizer
 * factory performs the login. A successful login ends in currentProfileChanged, which updates the
 * shared recognizer, user manager and user settings fields, applies formatting defaults, starts
 * admin and logout helpers, and raises CurrentProfileChanged. Failures go to handleLoginException,
 * which shows a message and logs out. releaseReferences clears the same shared state and raises
 * the event with nulls.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using BeldeRen.COM;
using DesktopDictation;
using DesktopDictation.UI;
using DesktopDictation.Profiles;
using DesktopDictation.DictationTarget;
using DorriNia;
using System.Threading;
using System.Collections.Generic;
using System.Collections.Specialized;
using DesktopDictation.Extensions;
using DesktopDictation.NotificationDisplay;
using DesktopDictation.Option;
using System.ComponentModel;
using DesktopDictation.Pill;
using System.Windows;
using DesktopDictation.WPF;
using DesktopDictation.CrashDumps;

namespace BeldeRen
{
    /// <summary>
    /// COM-visible login object that raises events through ILoginManagerEvents and exposes no class
    /// interface. Because it derives from StandardOleMarshalObject, COM calls from other apartments
    /// are marshalled to the thread that created it, which is what lets the UI-thread assertion in
    /// currentProfileChanged hold for calls from COM clients.
    /// </summary>
    [ComSourceInterfaces(typeof(ILoginManagerEvents))]
    [ClassInterface(ClassInterfaceType.None), Guid("CAF9B143-D5FA-4cac-B7C0-CA1E797D1DDD"), ProgId("BeldeRen.LoginManager"), ComVisible(true)]
    public class LoginManager : StandardOleMarshalObject, ILoginManager, IObjectSafety
    {
        /// <summary>
        /// Current connection that Login, LoginForSpeaker and the control-bar login clone before
        /// adding credentials. It is replaced by loginFromAPI and by a successful loginNewUser, so
        /// later clones start from the most recent settings.
        /// </summary>
        private serverConnection _serverConnection;
        /// <summary>
        /// Holds the actual recognizer, user manager and user settings. The fields below mirror its
        /// state only after currentProfileChanged runs.
        /// </summary>
        private RecognizerFactory _recognizerFactory;
        /// <summary>
        /// Local HTTP server for admin console requests. It listens only after an admin profile
        /// loads, and releaseReferences stops it.
        /// </summary>
        private HttpServerAdminConsole _httpServerAdminConsole;

        /// <summary>
        /// Set by SetControlBar. Most uses check it for null, because logins can run before a
        /// control bar is attached.
        /// </summary>
        private ControlBar controlBar_;
        /// <summary>
        /// Replaced on each profile change by SetLogoutManager, which stops the previous instance
        /// first.
        /// </summary>
        private Logout_Manager logoutManager_;
        private FluencyFormFactory _fluencyFormFactory;
        private ApplicationMonitor appMonitor_;
        /// <summary>
        /// Set only in currentProfileChanged, from the factory after a login or to null on release.
        /// </summary>
        private AsyncRecognizer recognizer_;
        private UserSettings userSettings_;
        private UserManager userManager_;
        /// <summary>
        /// One-shot timer armed by the FDLaunch setter.
        /// </summary>
        private System.Threading.Timer autoKill;
        private bool fdLaunch = false;
        /// <summary>
        /// Arguments of the last login that completed without error, or null after
        /// releaseReferences. attemptLogin reads it to skip the password policy for a retry by the
        /// same user name. loginNewUser compares it by reference to tell whether its own login
        /// succeeded.
        /// </summary>
        private CurrentProfileChangedEventArgs previousCurrentProfileChangedEventArgs_;
        /// <summary>
        /// Set to true when a third-party launch starts the process hidden. A successful login that
        /// shows the control bar resets it to false, and a failed login exits the application while
        /// it is true.
        /// </summary>
        public bool FDLaunch
        {
            get { return fdLaunch; }
            set
            {
                // Setting false only changes the flag. A timer that is already running still
                // fires, but its callback finds the flag false and does nothing.
                fdLaunch = value;
                if (fdLaunch)
                {
                    // 5 minutes becomes 5 * 60 * 1000 = 300000 ms as the due time. A period of -1
                    // means the timer fires once and does not repeat.
                    int minutes = 5;
                    Logging.writeLine("FDLaunch: Set auto kill timer for " + minutes + " minutes");
                    TimerCallback cb = (e) => {
                        // The flag is read again when the timer fires, so a login that cleared
                        // FDLaunch within the five minutes prevents the exit.
                        if (fdLaunch)
                        {
                            Logging.writeLine("FDLaunch: Auto kill, shutdown");
                            System.Windows.Forms.Application.Exit();
                        }
                    };
                    autoKill = new System.Threading.Timer(cb, null, minutes * 60 * 1000, -1);
                }
            }
        }

        /// <summary>
        /// Signature of CurrentProfileChanged. All three arguments are null when the profile is
        /// released.
        /// </summary>
        public delegate void CurrentProfileChangedHandler(
            DorriNia.AsyncRecognizer recognizer, 
            DorriNia.UserManager userManager, 
            DorriNia.UserSettings userSettings);
        /// <summary>
        /// Starts with an empty handler, so raising the event with no subscribers does not throw a
        /// NullReferenceException.
        /// </summary>
        public event CurrentProfileChangedHandler CurrentProfileChanged = delegate { };
        
        /// <summary>
        /// Typed delegate for ExecuteAdminConsoleRequest. BeginInvoke needs a Delegate, and a
        /// method group cannot be cast to Delegate directly.
        /// </summary>
        private delegate void InvokeDelegate(FormIdentifier fi, CurrentProfileChangedEventArgs args);

        /// <summary>
        /// Shown in place of the exception text when the factory's insufficient-privileges message
        /// is found.
        /// </summary>
        private string ERR_MSG_INSUFFICIENT_PRIVILEGES = "You do not have sufficient privileges to sign in on behalf of this user";

        /// <summary>
        /// Matched as a substring of exception messages in handleLoginException to pick the
        /// invalid-settings branch.
        /// </summary>
        private string ERR_INVALID_LOGIN_SETTINGS = "No valid URLs provided";

        public LoginManager()
        {
            // Both ServicePointManager settings are process-wide and affect every later HTTP
            // connection in the process. The connection limit caps concurrent connections per
            // endpoint at 5. With Expect100Continue off, request bodies are sent without first
            // waiting for an HTTP 100 Continue reply.
            System.Net.ServicePointManager.DefaultConnectionLimit = 5;
            System.Net.ServicePointManager.Expect100Continue = false;

            // InitServerConnection throws when a proxy server is configured with a missing or
            // non-numeric port, so construction fails in that case.
            InitServerConnection();

            _recognizerFactory = new RecognizerFactory();
            _httpServerAdminConsole = new HttpServerAdminConsole();
        }

        #region ILoginManager members users can call
        /// <summary>
        /// Returns the current connection, which can be a different object after any successful
        /// login.
        /// </summary>
        public serverConnection GetServerConnection()
        {
            return _serverConnection;
        }

        /// <summary>
        /// The next three setters change the live connection, so their values carry into the clones
        /// used by later Login calls. They do nothing if no connection exists.
        /// </summary>
        public void setCdsHome(string cdsHome)
        {
            if (_serverConnection != null)
            {
                _serverConnection.setGlobalCdsHome(cdsHome);
            }
        }

        public void setBaseEndPoint(string baseEndpoint)
        {
            if (_serverConnection != null)
            {
                _serverConnection.baseEndpoint = baseEndpoint;
            }
        }

        public void setAccount(string account)
        {
            if (_serverConnection != null)
            {
                _serverConnection.account = account;
            }
        }

        #endregion

        #region Init code

        /// <summary>
        /// Step2 of 3rd party control bar initialization. We can't bind our own events until we get a handle to the control bar
        /// </summary>
        /// <param name="controlBar"></param>
        public void SetControlBar(ControlBar controlBar)
        {
            controlBar_ = controlBar;
            // Each call adds these handlers again with +=, so calling SetControlBar twice
            // subscribes twice.
            controlBar.PillController.LoginAttempted +=
                new DesktopDictation.Pill.LoginAttemptedEventHandler(presenceCtrl_LoginAttempted);
            controlBar.PillController.Logout += new EventHandler(presenceCtrl_Logout);
        }

        private void presenceCtrl_Logout(object sender, EventArgs e)
        {
            // A user-initiated logout from the pill also goes through the public logout, so the
            // remembered SSO user is forgotten too.
            DesktopDictation.Profiles.AutoLogin.eraseAutoLoginInformation();
            logout();
        }

        /// <summary>
        /// Takes the FluencyFormFactory from the tools form collection and binds to its profile and domain change events.
        /// </summary>
        /// <param name="toolsForm"></param>
        public void SetToolsFormCollection(ToolsFormCollection toolsForm)
        {
            // Selecting a profile in the tools forms goes through loginNewUser, and a domain
            // change reloads the current login through LoadDomain.
            _fluencyFormFactory = toolsForm.FluencyFormFactory;
            _fluencyFormFactory.CurrentProfileChanged += new EventHandler<CurrentProfileChangedEventArgs>(loginNewUser);
            _fluencyFormFactory.DomainChanged += new DesktopDictation.DomainSelection.DomainSelectionControl.DomainChangedDelegate(domainChanged);
        }

        private void InitServerConnection()
        {
            // Each setting has a built-in fallback, so the connection is always built even without
            // configuration. The user name and password are placeholders until a login supplies
            // real credentials.
            string cdsUrl = DesktopDictation.AppSettings.get("ProfileListFactory.ProfileListCds.URL", "https://cds.dictation.example/cds");
            string cdsCustomerId = DesktopDictation.AppSettings.get("ProfileListFactory.ProfileListCds.CustomerID", "demo");
            string cdsHomeOid = DesktopDictation.AppSettings.get("ProfileListFactory.ProfileListCds.AuthorSetOID", "2.16.840.1.113883.3.21.1124.21.36161.3180601/A~Author");

            _serverConnection = new DorriNia.ServerConnectionFactoryClass().constructServerConnection(cdsUrl, "no-user", "no-password", cdsCustomerId);
            _serverConnection.setGlobalCdsHome(cdsHomeOid);

            string proxyServer = DesktopDictation.AppSettings.get("ProxyServer", null);
            // An empty proxy setting counts as no proxy. A configured proxy requires ProxyPort:
            // for example "8080" becomes 8080, while a missing value or "abc" throws.
            if (proxyServer != null && proxyServer.Length > 0)
            {
                _serverConnection.proxyServer = proxyServer;
                string sPort = DesktopDictation.AppSettings.get("ProxyPort", null);
                if (sPort == null)
                {
                    throw new Exception("A proxy port is required");
                }

                int proxyPort = 80;
                try
                {
                    proxyPort = int.Parse(sPort);
                }
                catch (Exception e1)
                {
                    throw new Exception("The proxy port setting is invalid. A numeric value is required", e1);
                }

                _serverConnection.proxyPort = proxyPort;
                _serverConnection.proxyUserName = DesktopDictation.AppSettings.get("ProxyUser", null);
                string proxyPassword = DesktopDictation.AppSettings.get("ProxyPassword", null);

                // The stored proxy password is kept encrypted in the settings and decrypted only
                // here, when it is assigned to the connection.
                if (proxyPassword != null)
                {
                    proxyPassword = Util.DecryptString(proxyPassword);
                    _serverConnection.proxyPassword = proxyPassword;
                }
            }
            else
            {
                // Without a proxy, the port is still set to 80.
                _serverConnection.proxyPort = 80; //default port
            }

            // Runs after the settings-based values are assigned, so any values it writes take
            // precedence over those above.
            ServerConnectionPersistence.loadServerConnection(_serverConnection);
        }


        #endregion

        #region Login members

        public void autoLogin()
        {
            // A login is attempted only when AutoLogin.autoLogin returns true for the connection.
            // The arguments carry only the connection, with no speaker or settings id.
            if (AutoLogin.autoLogin(_serverConnection))
            {
            attemptLogin(new CurrentProfileChangedEventArgs(_serverConnection), true);
        }
        }
        private void SetLogoutManager()
        {
            // The previous logout manager is stopped before being replaced, so only the one tied
            // to the newest recognizer and settings stays active. This must run after those fields
            // are assigned, which currentProfileChanged guarantees.
            if (logoutManager_ != null) logoutManager_.stop();
            logoutManager_ = new Logout_Manager(userSettings_);
            logoutManager_.setRecognizer(recognizer_);
            // When the logout manager signals, the public logout runs, which also forgets the
            // remembered SSO user.
            logoutManager_.DoTheLogout += new EventHandler(delegate(object sender, EventArgs eventargs)
            {
                logout();
            });
        }

        public void Login(string username, string password, string account, string baseEndpoint, string authorOid)
        {
            // Credentials and endpoint settings go on a clone of the current connection.
            // loginFromAPI makes the clone current and fills in any value left empty here.
            serverConnection newServerConnection = _serverConnection.clone();
            newServerConnection.userName = username;
            newServerConnection.password = password;
            newServerConnection.account = account;
            newServerConnection.baseEndpoint = baseEndpoint;
            newServerConnection.setGlobalCdsHome(authorOid);

            loginFromAPI(newServerConnection, null);
        }

        public void Login(string username, string password)
        {
            serverConnection newServerConnection = _serverConnection.clone();
            newServerConnection.userName = username;
            newServerConnection.password = password;

            loginFromAPI(newServerConnection, null);            
        }

        public void LoginForSpeaker(string username, string password, string authorOID)
        {
            serverConnection newServerConnection = _serverConnection.clone();
            newServerConnection.setGlobalCdsHome(authorOID);
            newServerConnection.userName = username;
            newServerConnection.password = password;

            // Both the speaker and the user-settings login use this author id, so the login
            // selects that speaker explicitly.
            loginFromAPI(newServerConnection, ObjectIdTools.construct(authorOID));
        }

        public void ChangeDomain(string domainId)
        {
            // Validation order: a null id throws, then a missing logged-in user throws, then an id
            // equal to the current domain returns without doing anything.
            if (domainId == null)
            {
                throw new ArgumentNullException("domainId");
            }

            UserSettings us = _recognizerFactory.getUserSettings();

            if (us == null)
            {
                throw new InvalidOperationException("Can't change domain while a user isn't logged in");
            }

            string currentDomainId = DesktopDictation.DomainSelection.DomainRepository.GetCurrentDomainId(us);
            if (domainId == currentDomainId)
            {
                return;
            }

            // The new domain is stored in the user's settings and saved asynchronously. LoadDomain
            // then reads it back through DomainRepository and logs in again.
            us.setProperty("DD.domainName", domainId);
            DesktopDictation.UserSettingsSaverAsync.getSingleton().asyncSaveSettings(_recognizerFactory.getUserManager(), us);

            LoadDomain();
        }

        private void LoadDomain()
        {
            string domainId = DesktopDictation.DomainSelection.DomainRepository.GetCurrentDomainId(_recognizerFactory.getUserSettings());

            // The current profile is released first, which stops the admin server and raises
            // CurrentProfileChanged with nulls, before the same connection and ids log in again.
            releaseReferences();
            if (controlBar_ != null && controlBar_.PillController != null)
            {
                controlBar_.PillController.SetDisplayText(PillSharedData.DISPLAY_CHANGINGDOMAINS);
            }

            serverConnection serverConnection = _recognizerFactory.getUserManager().getServerConnection();

            ObjectId speakerOid = ObjectIdTools.construct(_recognizerFactory.getSpeakerId());
            ObjectId userSettingsSpeakerOid = ObjectIdTools.construct(_recognizerFactory.getUserSettings().getSpeakerId());
            // Reloading a domain reuses credentials that were already accepted, so the password
            // policy check is skipped.
            attemptLoginWithoutPasswordPolicyTest(new CurrentProfileChangedEventArgs(serverConnection, speakerOid, userSettingsSpeakerOid), true);
        }

        private void loginFromAPI(serverConnection serverConnection, ObjectId speakerOid)
        {
            // fill in whatever the caller left empty from the configured defaults
            if (serverConnection != null)
            {
                // Blank or whitespace-only endpoint, account and CDS home values are replaced with
                // the same configured defaults InitServerConnection uses.
                if (serverConnection.baseEndpoint == null || serverConnection.baseEndpoint.Trim() == "")
                {
                    serverConnection.baseEndpoint = DesktopDictation.AppSettings.get("ProfileListFactory.ProfileListCds.URL", "https://cds.dictation.example/cds");
                }

                if (serverConnection.account == null || serverConnection.account.Trim() == "")
                {
                    serverConnection.account = DesktopDictation.AppSettings.get("ProfileListFactory.ProfileListCds.CustomerID", "demo");
                }

                if (serverConnection.getCdsHome() == null ||
                    serverConnection.getCdsHome().getRoot() == null ||
                    serverConnection.getCdsHome().getRoot().Trim() == string.Empty)
                {
                    serverConnection.setGlobalCdsHome(DesktopDictation.AppSettings.get("ProfileListFactory.ProfileListCds.AuthorSetOID", "2.16.840.1.113883.3.21.1124.21.36161.3180601/A~Author"));
                }
            }

            // Proxy settings are read again from configuration rather than taken from the cloned
            // connection, with the same rules: a proxy needs a numeric port, otherwise the port is
            // 80.
            string proxyServer = DesktopDictation.AppSettings.get("ProxyServer", null);
            if (proxyServer != null && proxyServer.Length > 0)
            {
                serverConnection.proxyServer = proxyServer;
                string sPort = DesktopDictation.AppSettings.get("ProxyPort", null);
                if (sPort == null)
                {
                    throw new Exception("A proxy port is required");
                }

                int proxyPort = 80;
                try
                {
                    proxyPort = int.Parse(sPort);
                }
                catch (Exception e1)
                {
                    throw new Exception("The proxy port setting is invalid. A numeric value is required", e1);
                }

                serverConnection.proxyPort = proxyPort;
                serverConnection.proxyUserName = DesktopDictation.AppSettings.get("ProxyUser", null);
                string proxyPassword = DesktopDictation.AppSettings.get("ProxyPassword", null);

                if (proxyPassword != null)
                {
                    serverConnection.proxyPassword = Util.DecryptString(proxyPassword);
                }
            }
            else
            {
                serverConnection.proxyPort = 80; //default port
            }

            // The connection becomes current before verification, so it stays current even if
            // verifyCredentials throws and no login is attempted.
            _serverConnection = serverConnection;

            DesktopDictation.Profiles.CdsCredentialVerifier.verifyCredentials(serverConnection);

            // The same speaker id is used for both speaker and user settings. For the plain Login
            // overloads it is null.
            attemptLogin(new CurrentProfileChangedEventArgs(serverConnection, speakerOid, speakerOid), false);
        }

        private void attemptLogin(CurrentProfileChangedEventArgs args, bool runAsync)
        {
            // With no speaker id, no connection and no settings id there is nothing to log in, so
            // the current profile is dropped and the remembered SSO user kept.
            if (args.speakerLogin.GetValue() == null && args.ServerConnection == null && args.userSettingsLogin.GetValue() == null)
            {
                logout(false);
                return;
            }

            try
            {
                // A failure here is only logged. If the CDS home could not be set, the login
                // attempt below reports the error.
                RecognizerFactory.ensureCdsHomeInServerConnection(args.ServerConnection);
            }
            catch (Exception)
            {
                //swallow exception - it will be handled below
                Logging.writeLine("LoginManager.attemptLogin: the call to LoginManager.ensureCdsHomeInServerConnection "
                    + "failed (likely it could not connect to the CDS server)");
            }
            
            if (controlBar_ != null && controlBar_.PillController != null)
            {
                controlBar_.PillController.SetDisplayText(PillSharedData.DISPLAY_SIGNINGIN);
            }

            // perform password change policy if its a new user signing in or if username is different incase the same sign in was unsuccessful
            if (args.userSettingsLogin.GetValue() == null && !(previousCurrentProfileChangedEventArgs_ != null && previousCurrentProfileChangedEventArgs_.ServerConnection.userName == args.ServerConnection.userName))
            {
                BackgroundWorker bgWorker = new BackgroundWorker();
                PasswordChangePolicyResult pswChangePolicy = null;

                // The do-work and completion handlers are called directly and in order on the
                // current thread, without the BackgroundWorker running them.
                DoWorkEventHandler doWorkAction = new DoWorkEventHandler((sender, e) =>
                {
                    pswChangePolicy = PasswordPolicyUtil.CheckPasswordChangePolicies(args);
                });
                RunWorkerCompletedEventHandler workDoneAction = new RunWorkerCompletedEventHandler((senderPsw, ePsw) =>
                {
                    try
                    {
                        // Since the completion arguments are created with a null error, this
                        // branch is not taken. An exception from CheckPasswordChangePolicies
                        // leaves attemptLogin and reaches its caller instead.
                        if (ePsw.Error != null)
                        {
                            throw ePsw.Error;
                        }
                        else
                        {
                            // The password form is owned by the WPF floating pill when the control
                            // bar is WPF. Otherwise it is owned by the WinForms presence control.
                            if (controlBar_ != null && controlBar_.IsWPF)
                            {
                                PasswordPolicyUtil.showPasswordChangeFormIfNecessary(args, pswChangePolicy, new Wpf32Window(controlBar_.WpfPillFloatingForm));
                            }
                            else
                            {
                                PasswordPolicyUtil.showPasswordChangeFormIfNecessary(args, pswChangePolicy, (DesktopDictation.ScreenPresence.PresenceCtrl)controlBar_.PillController);
                            }
                            // The handler is invoked with this LoginManager as sender, so the type
                            // test yields false for the runAsync argument.
                            attemptLoginWithoutPasswordPolicyTest(args, senderPsw.GetType() == typeof(BackgroundWorker));
                        }
                    }
                    catch (Exception e)
                    {
                            handleLoginException(e, true);
                    }
                });

                doWorkAction(null, null);
                workDoneAction(this, new RunWorkerCompletedEventArgs(null, null, false));
            }
            else // go ahead and attempt login
            {
                attemptLoginWithoutPasswordPolicyTest(args, runAsync);
            }

        }

        private void attemptLoginWithoutPasswordPolicyTest(CurrentProfileChangedEventArgs args, bool runAsync)
        {
            // Same empty-arguments check as attemptLogin, but here each id wrapper may also be
            // null itself.
            if ((args.speakerLogin == null || args.speakerLogin.GetValue() == null) &&
                args.ServerConnection == null &&
                (args.userSettingsLogin == null || args.userSettingsLogin.GetValue() == null))
            {
                logout(false);
                return;
            }

            BackgroundWorker bgWorker = new BackgroundWorker();
            DoWorkEventHandler doWorkAction = new DoWorkEventHandler((sender, e) =>
            {
                // The factory performs the login. Any exception is caught below and passed to the
                // completion handler as its Error.
                _recognizerFactory.AttemptLogin(args);
            });

            RunWorkerCompletedEventHandler workDoneAction = new RunWorkerCompletedEventHandler((sender, e) =>
            {
                try
                {
                    if (e.Error == null)
                    {
                        // On success the new recognizer, manager and settings are published first.
                        // The admin console handler is then removed and added again, so repeated
                        // logins leave exactly one subscription.
                        currentProfileChanged(_recognizerFactory.getRecognizer(), _recognizerFactory.getUserManager(), _recognizerFactory.getUserSettings());
                        _httpServerAdminConsole.AdminConsoleHttpRequest -= HttpServerAdminConsole_AdminConsoleHttpRequest;
                        _httpServerAdminConsole.AdminConsoleHttpRequest += HttpServerAdminConsole_AdminConsoleHttpRequest;
                        // Recording the arguments marks this login as successful. loginNewUser and
                        // the password policy check depend on it.
                        previousCurrentProfileChangedEventArgs_ = args;
                        // In a third-party launch the hidden control bar appears only after the
                        // first successful login. Clearing FDLaunch stops the pending auto-exit.
                        if (FDLaunch && ! controlBar_.IsShown)
                        {
                            Logging.writeLine("FDLaunch: Logged in " + _recognizerFactory.getUserSettings().getName() + ", show control bar");
                            controlBar_.Show();
                            FDLaunch = false;
                        }
                    }
                    else
                    {
                        // Login errors go through shouldShowDialog, so SSO failures are reported
                        // without a popup.
                        bool showDlg = shouldShowDialog(args, e);
                        handleLoginException(e.Error, showDlg);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions thrown while publishing the profile are handled the same way as
                    // login errors.
                    bool showDlg = shouldShowDialog(args, e);
                    handleLoginException(ex, showDlg);
                }
                });

            RunWorkerCompletedEventArgs RunWorkerCompletedEventArgsObj = new RunWorkerCompletedEventArgs(null, null, false);
            try
            {
                doWorkAction(null, null);
            }
            catch (Exception ee)
            {
                RunWorkerCompletedEventArgsObj = new RunWorkerCompletedEventArgs(null, ee, false);
            }

            workDoneAction(null, RunWorkerCompletedEventArgsObj);
        }


        private bool shouldShowDialog(CurrentProfileChangedEventArgs args, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The dialog is suppressed only in the SSO pattern: both ids are present, are of type
            // Id and equal each other, and the connection's user name is a different value.
            // loginSSO builds exactly this, for example user name "svcEmrSSO" with speaker and
            // settings ids "jdoe".
            bool showDlg = true;
            // this is SSO case - where login is made with a user id but there were no recognizer and profile at the start
            if (args.ServerConnection != null &&
                    args.ServerConnection.userName != null &&
                    args.speakerLogin != null &&
                    args.speakerLogin.GetValue() != null &&
                    args.userSettingsLogin != null &&
                    args.userSettingsLogin.GetValue() != null &&
                    args.speakerLogin.GetIdType() == LoginNameOrAuthorId.IdType.Id &&
                    args.userSettingsLogin.GetIdType() == LoginNameOrAuthorId.IdType.Id &&
                    args.speakerLogin.GetValue() == args.userSettingsLogin.GetValue() &&
                    args.ServerConnection.userName != args.speakerLogin.GetValue())
            {
                showDlg = false;   // for SSO the user is already logged in - don't popup dialog                        
            }

            return showDlg;
        }

        /// <summary>
        /// Public logout forgets the last SSO user, so the next SSO event for that user logs in
        /// again.
        /// </summary>
        public void logout()
        {
            logout(true);
        }

        /// <summary>
        /// Last user id seen from SSO events, used to ignore repeated events. It is cleared only by
        /// the public logout.
        /// </summary>
        private string ssoLastUser = null;
        /// <summary>
        /// Login name of the signed-in speaker, looked up lazily by the SSO handler and reset to
        /// null on every profile change.
        /// </summary>
        private string loggedInUser;

        private void logout(bool forgetLastSsoUser)
        {
            if (forgetLastSsoUser)
            {
                ssoLastUser = null;
            }

            // Stored auto-login data is erased on every logout, including logouts that follow a
            // failed login.
            AutoLogin.eraseAutoLoginInformation();
            _recognizerFactory.Logout();
            releaseReferences();
        }

        private void releaseReferences()
        {
            if (_httpServerAdminConsole != null)
            {
                // The admin HTTP server is stopped before the profile fields are cleared.
                _httpServerAdminConsole.EnsureServerIsStopped();
            }

            // Clears the shared fields, raises CurrentProfileChanged with nulls and disposes the
            // old recognizer, all through the same path a login uses.
            currentProfileChanged(null, null, null);
            previousCurrentProfileChangedEventArgs_ = null;
        }

        private void uploadLogFiles()
        {
            // The upload request is consumed: the flag, count and prefix are reset in the
            // settings, so it runs once. The reset values are persisted by the save in
            // setDefaultFormattingOptions when a full profile is loaded.
            if (userSettings_ != null &&
                userSettings_.hasProperty("DD.UploadLogFiles") &&
                userSettings_.getBoolProperty("DD.UploadLogFiles") == true)
            {
                userSettings_.setBoolProperty("DD.UploadLogFiles", false);

                int maxNumberOfLogFilesToUpload = 0;
                if (userSettings_.hasProperty("DD.MaxNumberOfLogFilesToUpload"))
                {
                    // A non-numeric count makes int.Parse throw out of currentProfileChanged.
                    maxNumberOfLogFilesToUpload = int.Parse(userSettings_.getProperty("DD.MaxNumberOfLogFilesToUpload"));
                    userSettings_.setProperty("DD.MaxNumberOfLogFilesToUpload", "0");
                }

                string logFilePrefix = "";
                if (userSettings_.hasProperty("DD.LogFilePrefix"))
                {
                    logFilePrefix = userSettings_.getProperty("DD.LogFilePrefix");
                    userSettings_.setProperty("DD.LogFilePrefix", "");
                }
                // Defaults apply when the values are missing or empty. For example, a count of 0
                // or no count uploads 5 files, and an empty prefix becomes "FD_CaptureLog".
                if (logFilePrefix == "")
                {
                    logFilePrefix = "FD_CaptureLog";
                }

                if (maxNumberOfLogFilesToUpload <= 0)
                {
                    maxNumberOfLogFilesToUpload = 5;
                }

                MiniDumpManager.StartCrashDumpUploader(true, maxNumberOfLogFilesToUpload, logFilePrefix);
            }
            else
            {
                // Without an upload request, the uploader starts with its default arguments.
                MiniDumpManager.StartCrashDumpUploader();
            }
        }

        #endregion

        private void currentProfileChanged(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {
            // Must run on the main UI thread. Callers from other threads, such as the admin
            // console and SSO handlers, marshal here first.
            UiThreadUtil.assertIsMainUiThread();

            recognizer_ = recognizer;
            userManager_ = userManager;
            userSettings_ = userSettings;

            if (userSettings_ != null)
            {                
                uploadLogFiles();
            }

            // Reset so the SSO handler looks up the signed-in login name again for the new
            // profile.
            loggedInUser = null;

            // Formatting defaults need all three objects, so they are skipped on release and for
            // partial profiles.
            if (recognizer_ != null && userManager_ != null && userSettings_ != null)
                setDefaultFormattingOptions(recognizer_, userManager_, userSettings_);

            // Only check for admin authorization when the admin user has selected a speaker. One can't be an
            // admin without also having chosen a speaker.
            if ((userSettings != null) && (recognizer != null))
            {
                // When the recognizer's speaker differs from the settings owner, admin status is
                // taken from the speaker's own account. Otherwise the loaded settings decide
                // whether the admin console server starts.
                if (recognizer.getSpeakerId() != userSettings.getSpeakerId())
                {
                    UserSettings speakerAccount = userManager.getUserSettings(recognizer.getSpeakerId());
                    if ((userSettings != null) && (speakerAccount.isAdmin()))
                        InitAdminConsoleHttpServer();
                }
                else
                {
                    if ((userSettings != null) && (userSettings.isAdmin()))
                        InitAdminConsoleHttpServer();
                }
                // A logout manager is created only when both settings and recognizer are present,
                // so it is not recreated on release.
                SetLogoutManager();
            }

            //invoke event
            CurrentProfileChanged(recognizer, userManager, userSettings);

            // The old recognizer is disposed only after subscribers have received the new one.
            _recognizerFactory.disposeOldRecognizer();
        }

        private void InitAdminConsoleHttpServer()
        {
            // Uses 7621 unless AdminConsoleHttpPort parses as an integer. For example "8000"
            // listens on 8000, while "abc" falls back to 7621.
            int Port = 7621; // Default port
            string sPort = DesktopDictation.AppSettings.get("AdminConsoleHttpPort", null);
            if (sPort != null)
            {
                try
                {
                    Port = int.Parse(sPort);
                }
                catch (Exception) // If an exception is thrown it should still use the default port, so no need to act on result of the call.
                {}
            }


            if (this._httpServerAdminConsole != null)
                this._httpServerAdminConsole.Listen(Port);
        }

        /// <summary>
        /// Called holistically whenever the login code throws an exception
        /// Logs and shows a message box
        /// </summary>
        /// <param name="ex"></param>
        private void handleLoginException(Exception ex, bool showDialog)
        {
            // Branches are tested in order and the first match wins. The offline-limit message
            // must match exactly, while "is not an admin" is matched case-insensitively anywhere
            // in the message.
            if (ex.Message != null && ex.Message == CdsCredentialVerifier.OFFLINE_MODE_EXCEEDED)
            {
                 Notification.ShowDialog(new DialogRequest {
                    Message = new List<PhraseText> { new PhraseText(ex.Message) },
                    Buttons = MessageBoxButtons.OK,
                    Icon = MessageBoxIcon.Error
                });
            }
            else if (ex.Message != null && ex.Message.ToLower().IndexOf("is not an admin") != -1)
            {
                    Notification.ShowDialog(new DialogRequest {
                        Message = new List<PhraseText> { new PhraseText(ex.Message) },
                        Buttons = MessageBoxButtons.OK,
                        Icon = MessageBoxIcon.Error
                    });
            }
            else if (ex.Message.Contains(RecognizerFactory.ERR_INSUFFICIENT_PRIVILEGES))
            {
                // The server's wording is replaced with this class's privileges message. The
                // dialog appears even when showDialog is false.
                Notification.ShowDialog(new DialogRequest
                {
                    Message = new List<PhraseText> { new PhraseText(ERR_MSG_INSUFFICIENT_PRIVILEGES) },
                    Buttons = MessageBoxButtons.OK,
                    Icon = MessageBoxIcon.Error
                });
                // Intentionally ignoring showDialog.
            }
            else if (ex.Message.Contains(RecognizerFactory.ERR_CANT_FETCH_CDSHOME))
            {
                Notification.ShowDialog(new DialogRequest
                {
                    Message =  new List<PhraseText> {new PhraseText("Fluency Direct could not connect to the server. Check your connection settings in the advanced login screen")},
                    Buttons = MessageBoxButtons.OK,
                    Icon = MessageBoxIcon.Error
                });
            }
            else if (ex.Message.Contains(ERR_INVALID_LOGIN_SETTINGS))
            {
                // Invalid settings always produce the notification below, independent of
                // showDialog.
                Logging.writeLine("Failed to Login. Invalid end-point URL", ex);

                if (controlBar_ != null && controlBar_.PillController != null)
                {
                    controlBar_.PillController.SetDisplayText(PillSharedData.DISPLAY_PLEASESIGNIN);
                }
                Notification.ShowMessage(1021, "Error",
                                         "Unable to sign in. Please check you login settings.", Notification.Level.HIDE);
            }
            else
            {
                Logging.writeLine("Failed to Login", ex);

                if (controlBar_ != null && controlBar_.PillController != null)
                {
                    controlBar_.PillController.SetDisplayText(PillSharedData.DISPLAY_PLEASESIGNIN);
                }
                // Only this generic branch uses showDialog, which lets auto-login and SSO failures
                // skip the popup.
                if (showDialog == true)
                {
                    // don't popup the dialogbox on auto-login
                    Notification.ShowMessage(1021, "Error",
                                         "Unable to sign in. Please check your user name and password.", Notification.Level.HIDE);
                }
            }

            try
            {
                // Every failure ends with a logout that keeps the remembered SSO user, so repeated
                // SSO events for the same user do not retry.
                logout(false);  // Only logout once we're absolutely sure that we're screwed.
                Logging.writeLine("Login failed");

                // Normally, if login fails we want to show the floating tools menu so that the user can try again.
                // However, upon 3rd-party-autologin, we need to shut down.  So, keep the control bar hidden and kill 
                // off the process.
                if (FDLaunch)
                {
                    Logging.writeLine("FDLaunch: Login failed, shutdown");
                    System.Windows.Forms.Application.Exit();
                }
            }
            catch (Exception ex1) // Nothing we can do. We've already failed.
            {
                Logging.writeLine("Login failed and then an automated logout failed as well", ex1);
            }          
        }

        /// <summary>
        /// Sets the default formatting options the user hasn't set yet, forces a few fixed formatting settings,
        /// saves the settings and applies them to the recognizer.
        /// </summary>
        /// <param name="userSettings"></param>
        private void setDefaultFormattingOptions(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {
            //first set defaults
            MeasurementAbbreviation measurementAbbreviation = new MeasurementAbbreviation();
            // Each option object supplies a setting name and its default. A value is written only
            // when the user has none, so existing choices are kept.
            if (!userSettings.hasProperty(measurementAbbreviation.Name))
                userSettings.setProperty(measurementAbbreviation.Name, measurementAbbreviation.Value);

            DateFormat dateFormat = new DateFormat();
            if (!userSettings.hasProperty(dateFormat.Name))
                userSettings.setProperty(dateFormat.Name, dateFormat.Value);

            TimeFormat timeFormat = new TimeFormat();
            if (!userSettings.hasProperty(timeFormat.Name))
                userSettings.setProperty(timeFormat.Name, timeFormat.Value);

            AutomaticallySleep automaticallySleep = new AutomaticallySleep();
            if (!userSettings.hasProperty(automaticallySleep.Name))
                userSettings.setIntProperty(automaticallySleep.Name, automaticallySleep.Value);

            DisplayResultsAtCursor displayResultsAtCursor = new DisplayResultsAtCursor();
            if (!userSettings.hasProperty(displayResultsAtCursor.Name))
                userSettings.setBoolProperty(displayResultsAtCursor.Name, displayResultsAtCursor.Value);

            OrdinalFormat ordinalFormat = new OrdinalFormat();
            if (!userSettings.hasProperty(ordinalFormat.Name))
            {
                userSettings.setProperty(ordinalFormat.Name, ordinalFormat.Value);
            }

            EnterKeyPressesPerNewParagraph enterKeyPressesPerNewParagraph = new EnterKeyPressesPerNewParagraph();
            if (!userSettings.hasProperty(enterKeyPressesPerNewParagraph.Name))
                userSettings.setIntProperty(enterKeyPressesPerNewParagraph.Name, enterKeyPressesPerNewParagraph.Value);

            RangeFormat rangeFormat = new RangeFormat();
            if (!userSettings.hasProperty(rangeFormat.Name))
            {
                userSettings.setProperty(rangeFormat.Name, rangeFormat.Value);
            }

            PercentFormat percentFormat = new PercentFormat();
            if (!userSettings.hasProperty(percentFormat.Name))
            {
                userSettings.setProperty(percentFormat.Name, percentFormat.Value);
            }
            TemperatureFormat temperatureFormat = new TemperatureFormat();
            if (!userSettings.hasProperty(temperatureFormat.Name))
            {
                userSettings.setProperty(temperatureFormat.Name, temperatureFormat.Value);
            }

            // workarounds for old architecture
            userSettings.setProperty("spacingFormat", "double");
            userSettings.setIntProperty("DD.SpacesAfterSentenceEnd", 2);

            // workarounds for the inability to produce $ and mcg properly
            userSettings.setProperty("numberFormat", "commaSeparatedGt9999");
            userSettings.setProperty("measurementFormat", "spaceSeparated");

            userSettings.setProperty("cranialNerveFormat", "arabic");

            // Settings are saved asynchronously, then applied to the recognizer for immediate
            // effect.
            userManager.asyncSaveSettings(userSettings);

            recognizer.applyEffectiveSettings(userSettings, userManager);
        }

        #region args from external explorer

        private void HttpServerAdminConsole_AdminConsoleHttpRequest(NameValueCollection parameters)
        {
            try
            {
                // Requests are ignored until the tools forms are available.
                if ((parameters != null) && (_fluencyFormFactory != null))
                {
                    string Setting = null;
                    string Id = null;
                    foreach (string key in parameters)
                    {
                        // Parameter names match case-insensitively, so "ID" and "Setting" also
                        // work. When a name repeats, the last occurrence wins.
                        switch (key.ToLower().Trim())
                        {
                            case "setting":
                                Setting = parameters[key];
                                break;
                            case "id":
                                Id = parameters[key];
                                break;
                        }
                    }

                    // Without an id nothing happens. An unknown or missing setting value opens the
                    // Options tab, and the value match is case-sensitive after trimming.
                    if (Id != null)
                    {
                        FormIdentifier TabPage = FormIdentifier.Options;
                        ObjectId OId = ObjectIdTools.construct(Id);
                        // The arguments combine the current connection's user name with the
                        // requested id, so ExecuteAdminConsoleRequest can compare it against the
                        // loaded profile.
                        CurrentProfileChangedEventArgs Args = new CurrentProfileChangedEventArgs(this._serverConnection, this._serverConnection.userName,
                                                                                                 OId);
                        if (Setting != null)
                        {
                            switch (Setting.Trim())
                            {
                                case "dictionary":
                                    TabPage = FormIdentifier.Dictionary;
                                    break;
                                case "commands":
                                    TabPage = FormIdentifier.Commands;
                                    break;
                                case "options":
                                    TabPage = FormIdentifier.Options;
                                    break;
                                case "micsettings":
                                    TabPage = FormIdentifier.MicSelect;
                                    break;
                                case "apphandlers":
                                    TabPage = FormIdentifier.AppHandlers;
                                    break;
                            }
                        }

                        if (this.controlBar_ != null)
                        {
                            if (controlBar_.IsWPF)
                            {
                                // The request runs on the UI thread through the WPF dispatcher or
                                // the WinForms control, because the login and form code below
                                // require it. Exceptions thrown there are not caught by this
                                // handler.
                                if (controlBar_.WpfPillFloatingForm != null)
                                    controlBar_.WpfPillFloatingForm.Dispatcher.BeginInvoke((Delegate)(InvokeDelegate)ExecuteAdminConsoleRequest, TabPage, Args);
                            }
                            else
                            {
                                if (controlBar_.PresenceForm !=  null)
                                        controlBar_.PresenceForm.BeginInvoke((Delegate)(InvokeDelegate)ExecuteAdminConsoleRequest, TabPage, Args);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Only exceptions from parsing and dispatching reach this dialog.
                Notification.ShowDialog(new DialogRequest
                {
                    Message =  new List<PhraseText> {new PhraseText("The selected settings cannot be loaded at this time. Please try again or contact your administrator if the problem persists.")},
                    Buttons = MessageBoxButtons.OK,
                    Icon = MessageBoxIcon.Error
                });            
            }
        }

        private void ExecuteAdminConsoleRequest(FormIdentifier fi, CurrentProfileChangedEventArgs args)
        {
            try
            {
                // A request for a different speaker than the loaded one logs out, keeping the SSO
                // user, and logs in as that speaker before any form opens.
                if ((userSettings_ != null) && (args.userSettingsLogin.GetValue() != userSettings_.getSpeakerId()))
                {
                    // Just like CPANEL, when we invite someone into our account, we are effectively logging off the current
                    // user and any user settings, options, etc.
                    logout(false);
                    attemptLogin(args, true);
                }

                // Every requested form except Options is brought to the front. The application
                // handlers form opens only when Options.ShowApplicationHandlers is true.
                if (fi != FormIdentifier.Options)   // The Options form isn't specific to a speaker account and it may already be open before we switch accounts.
                {
                    // If we are told to select the APPLICATION_HANDLER tab, but handlers shouldn't be shown at this point, skip showing the form entirely
                    if (fi == FormIdentifier.AppHandlers && DesktopDictation.AppSettings.get("Options.ShowApplicationHandlers", false) == false)
                    {
                        return;
                    }
                    _fluencyFormFactory.RetrieveFluencyForm(fi).ShowInFront();
                }
            }
            catch (WebException WE)
            {
                // Only 401 and 403 responses produce a message. Other WebExceptions end here
                // without one, and exceptions of other types leave this method.
                if (WE.Response != null)
                {
                    if (WE.Response is HttpWebResponse)
                    {
                        HttpWebResponse HWR = (HttpWebResponse)WE.Response;
                        switch (HWR.StatusCode)
                        {
                            case HttpStatusCode.Unauthorized:
                            case HttpStatusCode.Forbidden:
                                Notification.ShowDialog(new DialogRequest
                                {
                                    Message =  new List<PhraseText> {new PhraseText("Failed to verify credentials: 401 Unauthorized - Invalid username or password")},
                                    Buttons = MessageBoxButtons.OK,
                                    Icon = MessageBoxIcon.Error
                                });
                                break;
                        }
                    }
                }
            }
        }
        
        #endregion

        private void loginNewUser(object sender, CurrentProfileChangedEventArgs args)
        {
            try
            {
              // attemptLogin can throw directly, for example from the password policy check, and
              // the outer catch handles that.
              attemptLogin(args, true);

              // The login succeeded only if the completion handler stored these same arguments.
              // Then the connection becomes current and is saved for auto-login.
              if (args.ServerConnection != null && previousCurrentProfileChangedEventArgs_ == args)
                {
                    _serverConnection = (serverConnection)args.ServerConnection;

                    try
                    {
                        AutoLogin.persistAutoLoginInformation(args.ServerConnection);
                        ServerConnectionPersistence.saveServerConnection(args.ServerConnection);
                    }
                    catch (Exception e2)
                    {
                        // A persistence failure is logged without undoing the successful login.
                        Logging.writeLine("failed to persist login information", e2);
                    }
                }
            }
            catch (Exception e)
            {
                handleLoginException(e, true);
            }
         }

        private void domainChanged(string domainName)
        {
            LoadDomain();
        }

        #region Bind Control Bar methods

        void presenceCtrl_LoginAttempted(string user, string pass)
        {
            // A pill sign-in goes through loginNewUser, so a success is persisted for auto-login.
            // The cloned connection is passed as the sender.
            serverConnection newServerConnection = _serverConnection.clone();
            newServerConnection.userName = user;
            newServerConnection.password = pass;

            loginNewUser(newServerConnection, new CurrentProfileChangedEventArgs(newServerConnection));
        }

        #endregion

        #region IDictationtarget events bindings
        public void SetDictationControl(DictationControl dictationControl)
        {
            appMonitor_ = dictationControl._appMonitor;
            // Subscribes to SSO user changes reported by the application monitor.
            appMonitor_.SSOUserUpdated += new EventHandler<SSOUserUpdatedArgs>(appMonitor_SSOUserUpdated);
        }

        void appMonitor_SSOUserUpdated(object sender, SSOUserUpdatedArgs e)
        {
            // The handler's work is queued on the UI thread, because logout and login touch UI
            // state.
            UiThreadUtil.BeginInvoke(new MethodInvoker(() =>
            {

                string userId = e.userId;
                // An empty id is treated as null, so "" and null both mean an SSO logoff and
                // compare equal below.
                if (string.IsNullOrEmpty(userId))
                {
                    userId = null;
                }

                // Repeated events for the same user are ignored. For example, a second "jdoe"
                // event after "jdoe" returns here.
                if (userId == ssoLastUser)
                {
                    // The SSO signin component will typically spam these events. We only care about them when
                    // the value changes.
                    return;
                }

                // The signed-in login name is looked up only when a recognizer exists and no name
                // is cached. With nobody signed in it stays null.
                if (loggedInUser == null && recognizer_ != null)
                {
                    // The first time we're called, find out who is logged in.
                    loggedInUser = CdsCredentialVerifier.getLoginNameForAuthorId(userManager_.getServerConnection(),
                                                                                 recognizer_.getSpeakerId());
                }

                string dbgInfo = "SSO UserUpdated <" + userId + "> LastUser <" + ssoLastUser
                    + "> CurrentLogin <" + loggedInUser + ">";
                Logging.writeLine(dbgInfo);

                // The new user is recorded before any logout or login, so a failed login for this
                // user is not retried by later identical events.
                ssoLastUser = userId;

                if (string.IsNullOrEmpty(loggedInUser))
                {
                    loggedInUser = null;
                }

                // No action when the SSO user already matches the signed-in user. Two null values
                // also match: an SSO logoff while nobody is signed in returns here.
                if (loggedInUser == userId)
                {
                    // This user is already logged in. Nothing to do.
                    return;
                }

                Logging.writeLine("SSO " + (userId == null ? "Logoff" : ("Logon " + userId)));

                // The current user is signed out whenever the SSO user changes. The login below
                // follows only when id, application, auth name and auth key are all non-empty.
                logout(false);

                if ((e != null)
                    && (!string.IsNullOrEmpty(e.userId))
                    && (!string.IsNullOrEmpty(e.application))
                    && (!string.IsNullOrEmpty(e.authName))
                    && (!string.IsNullOrEmpty(e.authKey)))
                {
                    try
                    {
                        loginSSO(e.userId, e.application, e.authName, e.authKey);
                    }
                    catch (Exception ex)
                    {
                        Logging.writeLine("SSO Login Excption", ex);
                        // SSO login failures are only logged, and the pill asks for a manual
                        // sign-in.
                        if (controlBar_ != null && controlBar_.PillController != null)
                        {
                            controlBar_.PillController.SetDisplayText(PillSharedData.DISPLAY_PLEASESIGNIN);
                        }
                    }
                }
            }));
        }

        private void loginSSO(string userId, string application, string authName, string authKey)
        {
            // The service account name is the auth name followed by the application and "SSO", for
            // example "svc" with "Emr" becomes "svcEmrSSO".
            authName = authName + application + "SSO";
            authKey = DesktopDictation.Util.DecryptSharedString(authKey);

            IServerConnection newServerConnection = _serverConnection.clone();
            newServerConnection.userName = authName;
            newServerConnection.password = authKey;

            // The user id is used as both speaker and settings id. attemptLogin is called
            // directly, so SSO logins are not saved for auto-login.
            attemptLogin(new CurrentProfileChangedEventArgs(newServerConnection, userId, userId), true);
        }

        #endregion

        #region IDisposable / destruct / stop
        public void Stop()
        {
            // Releases the profile and stops the admin server before the factory logs out, then
            // disposes any recognizer the factory still holds.
            releaseReferences();
            _recognizerFactory.Logout();

            _recognizerFactory.disposeOldRecognizer();
        }
        public void Dispose()
        {
            // Dispose only runs Stop.
            Stop();
        }
        #endregion

        #region IObjectSafety client functions

        // IObjectSafety implementation object
        // Steal some code from DesktopDictation.COM.ObjectSafetyImpl class 
        // Because the class DesktopDictation.COM.ObjectSafetyImpl is declared internal
        private IObjectSafetyImpl objectSafetyImpl_ = new IObjectSafetyImpl();

        // Register this COM class by adding/removing HKEY_CLASSES_ROOT\CLSID\{GUID}Implemented Categories\AppID key
        [ComRegisterFunction]
        private static void Register(System.Type t)
        {
            // Runs when the assembly is registered for COM, adding the AppID entries for this
            // class.
            AppID.RegisterAppId();
            AppID.RegisterAppIdFor(t);
        }

        /// <summary>
        /// Runs when the assembly is unregistered, removing the AppID and class entries.
        /// </summary>
        [ComUnregisterFunction]
        private static void UnregisterClass(string key)
        {
            AppID.UnregisterAppId();
            AppID.UnregisterClass(key);
        }

        #region IObjectSafety members

        long IObjectSafety.GetInterfaceSafetyOptions(ref System.Guid iid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            // Both IObjectSafety members are passed unchanged to the shared helper instance.
            return objectSafetyImpl_.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
        }

        long IObjectSafety.SetInterfaceSafetyOptions(ref System.Guid iid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return objectSafetyImpl_.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
        }

        #endregion

        #endregion
    }
}
