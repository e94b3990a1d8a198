/*
 * Wraps the DesktopDictation go-to-sleep field manager for COM and keeps its automatic sleep time
 * in step with the user setting DD.AutomaticallySleep. SetRecognizer applies the setting once
 * right away. A thread-pool timer then polls the same setting, so later changes take effect
 * without a new recognizer.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

using DesktopDictation;

using BeldeRen.COM;

namespace BeldeRen
{
    [Guid("1AA2B1F2-8D62-4A38-8EDE-B57757FD0BE9"), ProgId("BeldeRen.FieldManagerGoToSleep"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class FieldManagerGoToSleep : StandardOleMarshalObject, IFieldManagerGoToSleep, IObjectSafety
    {
        internal DesktopDictation.FieldManagerGoToSleep _fieldManagerGoToSleep { get; private set; }

        private DorriNia.AsyncRecognizer _rec;
        private DorriNia.UserSettings _userSettings;
        /// <summary>
        /// A System.Threading.Timer, so callbacks run on thread-pool threads, not the UI thread,
        /// and read _userSettings as SetRecognizer last wrote it.
        /// </summary>
        private Timer _userSettingsUpdateTimer;

        private IObjectSafetyImpl objectSafetyImpl_ = new COM.IObjectSafetyImpl();

        public FieldManagerGoToSleep()
        {
            this._fieldManagerGoToSleep = new DesktopDictation.FieldManagerGoToSleep();

            // The first tick comes after 15000 ms and then one every 1000 ms; the callback is
            // wrapped by ExceptionSafeDelegates before it is handed to the timer.
            this._userSettingsUpdateTimer = new Timer(ExceptionSafeDelegates.CreateTimerCallback(userSettingsUpdateTimer_Tick), null, 15000, 1000);
        }

        public void SetRecognizer(DorriNia.AsyncRecognizer recognizer, DorriNia.UserManager userManager, DorriNia.UserSettings userSettings)
        {
            this._rec = recognizer;
            this._userSettings = userSettings;

            this._fieldManagerGoToSleep.setRecognizer(recognizer);

            // 15 is the default passed to getIntProperty here.
            Int32 autoSleepTime = userSettings.getIntProperty("DD.AutomaticallySleep", 15);

            this._fieldManagerGoToSleep.AutoSleepTime = autoSleepTime;
        }

        public void ClearRecognizer()
        {
            this.SetRecognizer(null, null, null);
        }

        private void userSettingsUpdateTimer_Tick(Object ignored)
        {
            // Does nothing until SetRecognizer has supplied settings.
            if (this._userSettings == null)
            {
                return;
            }

            if (this._fieldManagerGoToSleep != null)
            {
                // Int32.MinValue is passed as the default and treated as no value, so a missing
                // setting leaves the sleep time unchanged instead of resetting it. For example, a
                // setting of 30 with a current value of 15 writes 30, while a setting of 15 writes
                // nothing.
                Int32 autoSleepTime = this._userSettings.getIntProperty("DD.AutomaticallySleep", Int32.MinValue);

                if (autoSleepTime != Int32.MinValue && autoSleepTime != this._fieldManagerGoToSleep.AutoSleepTime)
                {
                    this._fieldManagerGoToSleep.AutoSleepTime = autoSleepTime;
                }
            }
        }

        [ComRegisterFunction()]
        static void Register(Type t)
        {
            AppID.RegisterAppId();
            AppID.RegisterAppIdFor(t);
        }

        [ComUnregisterFunction()]
        static void UnregisterClass(String key)
        {
            AppID.UnregisterAppId();
            AppID.UnregisterClass(key);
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
}
