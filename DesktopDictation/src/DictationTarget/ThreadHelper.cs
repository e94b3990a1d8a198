/*
 * Runs caller-supplied delegates on one dedicated thread with a chosen name, apartment state and
 * background flag, blocking the caller until each finishes. ExecuteMethod stores the delegate in a
 * shared field and wakes the worker loop through one auto-reset event; the worker runs it, records
 * any exception, and signals back through a second event. The lock serializes callers, so only one
 * delegate is in flight at a time. Once Stop has run, later calls return without running anything.
 */
using System;
using System.Threading;

namespace DesktopDictation.DictationTarget
{
	public class ThreadHelper
	{
		public delegate void Method();

		private Thread _thread = null;

		private AutoResetEvent _execEvent = null;
		private AutoResetEvent _execFinishedEvent = null;
		/// <summary>
		/// Milliseconds to wait for each call; 0 or less means wait with no limit.
		/// </summary>
		private int _execTimeout = 0;
		private readonly object _syncExec = new object();

		/// <summary>
		/// Volatile so the worker loop sees a flag set by Stop on another thread.
		/// </summary>
		private volatile bool _stop = false;
		private Method _method = null;
		private Exception _ex = null;

		public int Id
		{
			get
			{
				if (_thread == null)
					return 0;
				return _thread.ManagedThreadId;
			}
		}


		/// <summary>
		/// A timeout of 0 makes ExecuteMethod wait indefinitely for each delegate.
		/// </summary>
		public ThreadHelper(string name, ApartmentState apartmentState, bool isBackground) : this(name, apartmentState, isBackground, 0)
		{ }			

		public ThreadHelper(string name, ApartmentState apartmentState, bool isBackground, int execTimeout)
		{
			_execEvent = new AutoResetEvent(false);
			_execFinishedEvent = new AutoResetEvent(false);
			_execTimeout = execTimeout;
			_stop = false;
			_thread = new Thread(ExceptionSafeDelegates.CreateThreadStart(ExecuteMethodsInThread));
			_thread.Name = name;
			_thread.IsBackground = isBackground;
			_thread.SetApartmentState(apartmentState);
			_thread.Start();
		}

		public void ExecuteMethod(Method method)
		{
			this.ExecuteMethod(method, false);
		}

		public void ExecuteMethod(Method method, bool stopAfterExec)
		{
			lock (_syncExec)
			{
				if (_stop)
					return;

				try
				{
					_method = method;
					_ex = null;
					_execEvent.Set();
					if (_execTimeout > 0)
					{
						// On timeout the stuck thread is replaced by a new one with the same name,
						// background flag and apartment state, and the caller gets an exception.
						if (!_execFinishedEvent.WaitOne(_execTimeout))
						{
							// thread has seen to lock up; abort it and start again
							string threadName = _thread.Name;
							bool threadIsBackground = _thread.IsBackground;
							ApartmentState threadApartmentState = _thread.GetApartmentState();
							_thread.Abort();
							_thread = new Thread(ExceptionSafeDelegates.CreateThreadStart(ExecuteMethodsInThread));
							_thread.Name = threadName;
							_thread.IsBackground = threadIsBackground;
							_thread.SetApartmentState(threadApartmentState);
							_thread.Start();
							throw new Exception("ThreadHelper::ExecuteMethod method call timed out");
						}
					}
					else
						_execFinishedEvent.WaitOne();
					// An exception thrown by the delegate on the worker is rethrown here, wrapped,
					// on the calling thread.
					if (_ex != null)
						throw new Exception(_ex.Message, _ex);
				}
				finally
				{
					if (stopAfterExec)
						this.Stop();
				}
			}
		}

		public void ExecuteMethodAndStop(Method method)
		{
			this.ExecuteMethod(method, true);
		}

		public void Stop()
		{
			lock (_syncExec)
			{
				_stop = true;
				// Setting the event wakes the worker from WaitOne so it can see _stop and leave
				// its loop.
				_execEvent.Set();
				_execEvent.Close();
				_execFinishedEvent.Close();
			}
		}

		private void ExecuteMethodsInThread()
		{
			while (true)
			{
				if (_stop)
					break;
				_execEvent.WaitOne();
				if (_stop)
					break;
				try
				{
					if (_method != null)
						_method();
				}
				catch (Exception ex)
				{
					_ex = ex;
				}
				// Clearing the delegate means a wake-up without a new delegate runs nothing.
				_method = null;
				_execFinishedEvent.Set();
			}
		}
	}
}
