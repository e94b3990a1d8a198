/*
 * Publishes the server in the COM running object table so other processes can retrieve it by class
 * ID, and keeps a lock-guarded dictionary of TextControl instances keyed by session ID. Clients
 * call RegisterTextControl to get a control and later look it up by session ID. A one-shot timer,
 * rearmed after each run, drops controls idle for more than an hour. Dispose stops the timer under
 * the same lock and then revokes the table registration.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;
using log4net;

namespace FluencyDirect.TextControlServer
{
	internal class Oleaut32
	{
		[DllImport("oleaut32.dll")]
		private static extern int RegisterActiveObject(
			[MarshalAs(UnmanagedType.IUnknown)] object punk,
			ref Guid rclsid,
			uint dwFlags,
			out int pdwRegister);

		[DllImport("oleaut32.dll")]
		private static extern int RevokeActiveObject(
			int dwRegister,
			IntPtr pvReserved);

		internal static int RegisterActiveObject(object obj)
		{
			int cookie = 0;
			// The key is the GUID of the object's runtime type, which for TextControlServer comes
			// from its Guid attribute.
			Guid IDispatchGUID = obj.GetType().GUID;
			int sc = Oleaut32.RegisterActiveObject(obj, ref IDispatchGUID, 0, out cookie);
			// Turns a failing HRESULT into an exception; success codes pass through and the cookie
			// is returned.
			Marshal.ThrowExceptionForHR(sc);
			return cookie;
		}

		internal static void RevokeActiveObject(int id)
		{
			int sc = Oleaut32.RevokeActiveObject(id, IntPtr.Zero);
			Marshal.ThrowExceptionForHR(sc);
		}
	}

	[Guid("C060E09D-42BC-4CEF-B3F1-B8D32926C54F")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("FluencyDirect.TextControlServer")]
	public class TextControlServer : ITextControlServer
	{
		protected static ILog log = LogManager.GetLogger(typeof(TextControlServer));

		/// <summary>
		/// The timer fires every 60 seconds, and a control becomes removable once idle for more
		/// than 60 minutes.
		/// </summary>
		private const int UnregisterTimerInterval_Milliseconds = 60000;
		private const int MaxInactiveTime_Minutes = 60;

		private int _id;
		private int _activeObjectId;
		private Dictionary<string, TextControl> _textControls;
		private Timer _unregisterInactiveTextControlsTimer;
		/// <summary>
		/// Volatile so the timer thread's unlocked early check sees the flag that Dispose sets.
		/// </summary>
		private volatile bool _stopTimer;

		private readonly object _textControlsLock = new object();

		public TextControlServer()
		{
			// Runs first, so a failed registration aborts construction before the dictionary and
			// timer exist.
			RegisterActiveObject();

			// The counter starts at a random value from 0 to 9999 and is incremented per
			// registration; with _id at 42, name "editor" gets session "editor43".
			_id = new Random().Next(10000);
			_textControls = new Dictionary<string, TextControl>();
			// Due time 60000 with an infinite period makes the timer one-shot; the callback rearms
			// it in its finally block.
			_unregisterInactiveTextControlsTimer = new Timer(UnregisterInactiveTextControls, null, UnregisterTimerInterval_Milliseconds, Timeout.Infinite);
		}

		public void Dispose()
		{
			if(_unregisterInactiveTextControlsTimer != null)
			{
				lock (_textControlsLock)
				{
					_stopTimer = true;

					_unregisterInactiveTextControlsTimer.Dispose();
					_unregisterInactiveTextControlsTimer = null;
				}
			}
			// A cookie of zero is treated as no registration to revoke.
			if(_activeObjectId > 0)
			{
				RevokeActiveObject();
			}
		}

		/// <summary>
		/// Registers the text control with the supplied name
		/// </summary>
		/// <param name="name">name of text control</param>
		/// <returns>instance of newly created text control</returns>
		public ITextControl RegisterTextControl(string name)
		{
			_id++;

			string sessionId = name + _id;

			var textControl = new TextControl(sessionId);

		    lock (_textControlsLock)
		    {
		        // The indexer overwrites any entry with the same session ID instead of throwing.
		        _textControls[sessionId] = textControl;

		        writeLineToLog(string.Format("TextControlServer::RegisterTextControl name='{0}', id={1}", name, _id));
		    }

		    return textControl;
		}

		/// <summary>
		/// Determines if the text control with the specified session ID is registered and still
		/// active.
		/// </summary>
		/// <param name="sessionId">session ID</param>
		/// <returns>true if text control with the given session ID is register and still active; otherwise, returns false</returns>
		public bool IsTextControlRegistered(string sessionId)
		{
		    lock (_textControlsLock)
		    {
		        return _textControls.ContainsKey(sessionId);
		    }
		}

		/// <summary>
		/// Gets the text control with the specified session ID.
		/// </summary>
		/// <param name="sessionId">session ID</param>
		/// <returns>text control with the given session ID, or null if text control is not registered</returns>
		public ITextControl GetTextControl(string sessionId)
		{
		    lock (_textControlsLock)
		    {
		        return _textControls.ContainsKey(sessionId) ? _textControls[sessionId] : null;
		    }
		}

		/// <summary>
		/// Unregisters all inactive text controls that have not been used for some time.
		/// </summary>
		private void UnregisterInactiveTextControls(Object data)
		{
			if(_stopTimer)
			{
				return;
			}

			try
			{
				lock (_textControlsLock)
			    {
			        // Removing during foreach would invalidate the enumerator, so the loop breaks
			        // after one removal; several idle controls are dropped one per tick.
			        foreach (KeyValuePair<string, TextControl> textControlEntry in _textControls)
			        {
			            TextControl textControl = textControlEntry.Value;

			            if (textControl.GetInactiveTimeSpan() > TimeSpan.FromMinutes(MaxInactiveTime_Minutes))
			            {
			                _textControls.Remove(textControlEntry.Key);
			                writeLineToLog(string.Format("TextControlServer::UnregisterInactiveTextControls sessionId='{0}', inactive={1} mins", textControl.GetSessionId(), textControl.GetInactiveTimeSpan().TotalMinutes));
			                break;
			            }
			        }
			    }
			}
			catch { }
			finally
			{
				lock (_textControlsLock)
				{
					// Checked under the lock Dispose uses, so Change is never called after Dispose
					// has disposed and cleared the timer.
					if(!_stopTimer)
					{
						_unregisterInactiveTextControlsTimer.Change(UnregisterTimerInterval_Milliseconds, Timeout.Infinite);
					}
				}
			}
		}

		private void RegisterActiveObject()
		{
			try
			{
				_activeObjectId = Oleaut32.RegisterActiveObject(this);

				writeLineToLog("TextControlServer::RegisterActiveObject id=" + _activeObjectId);
			}
			catch(Exception ex)
			{
				writeLineToLog("TextControlServer::RegisterActiveObject exception", ex);
				// Rethrows after logging so the caller still sees the original exception.
				throw;
			}
		}

		private void RevokeActiveObject()
		{
			try
			{
				Oleaut32.RevokeActiveObject(_activeObjectId);

				writeLineToLog("TextControlServer::RevokeActiveObject id=" + _activeObjectId);
			}
			catch(Exception ex)
			{
				writeLineToLog("TextControlServer::RevokeActiveObject exception", ex);
				throw;
			}
		}

		private void writeLineToLog(string line, Exception ex)
		{
			// Message and stack trace are joined into a single Info entry.
			writeLineToLog("EXCEPTION - " + line + ": " + ex.Message + "\n" + ex.StackTrace);
		}
		private void writeLineToLog(string line)
		{
			// Logging errors are swallowed so they never escape into COM calls or the timer
			// callback.
			try
			{
				log.Info(line);
			}
			catch
			{
			}
		}
	}
}
