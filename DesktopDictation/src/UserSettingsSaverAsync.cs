using System;
using System.Threading;
using DorriNia;

namespace DesktopDictation
{
    /// <summary>
    /// Saves settings on a pool thread, so the caller does not wait for the server; at shutdown
    /// the program waits for the saves still running.
    /// </summary>
    public class UserSettingsSaverAsync
    {
        private static readonly UserSettingsSaverAsync singleton_ = new UserSettingsSaverAsync();

        private readonly object pendingLock_ = new object();
        private int pending_;

        public static UserSettingsSaverAsync getSingleton()
        {
            return singleton_;
        }

        public void asyncSaveSettings(UserManager userManager, UserSettings userSettings)
        {
            lock (pendingLock_)
            {
                pending_++;
            }
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    userManager.saveSettings(userSettings);
                }
                catch (Exception ex)
                {
                    Logging.writeLine("UserSettingsSaverAsync: saving the settings of " + userSettings.getSpeakerId() + " failed", ex);
                }
                finally
                {
                    lock (pendingLock_)
                    {
                        pending_--;
                        Monitor.PulseAll(pendingLock_);
                    }
                }
            });
        }

        public void waitForCompletionOfAsyncTasks()
        {
            lock (pendingLock_)
            {
                while (pending_ > 0)
                {
                    Monitor.Wait(pendingLock_);
                }
            }
        }
    }
}
