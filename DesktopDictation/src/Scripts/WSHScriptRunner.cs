/*
 * Hosts a user script in a COM script control and forwards calls into it. Run creates a fresh
 * engine, sets its language from the script, loads the code and calls the script's Load entry
 * point with the field manager and utilities. ProcessResult and ExecuteMethod then call into that
 * same engine, and Stop calls Unload, resets the engine and drops it. The engine field is the only
 * shared state, so calls made before Run or after Stop do nothing. Failures are logged rather than
 * thrown, with the script's own error text, line and column added when the engine reports one.
 */
using System;
using MSScriptControl;

namespace DesktopDictation.Scripts
{
    public class WSHScriptRunner : ScriptRunner
    {
        #region private fields

        /// <summary>
        /// Created by Run and set back to null by Stop; null means no script is loaded.
        /// </summary>
        private ScriptControlClass _scriptingEngine;
        #endregion //private fields

        #region Overrides of ScriptRunner

        public override void Run(Script script, IFieldManagerScript fieldManagerScript, ScriptUtils scriptUtils)
        {
            try
            {
                // A new engine is made on every Run, so code from an earlier script is not carried
                // over; an engine already held here is replaced without its Unload being called.
                _scriptingEngine = new ScriptControlClass();
                // The name of the language enum value is passed as the control's language string.
                _scriptingEngine.Language = script.Language.ToString();
                _scriptingEngine.AddCode(script.Code);
                object[] args = { fieldManagerScript, scriptUtils };
                // Load receives the field manager first and the utilities second.
                _scriptingEngine.Run("Load", ref args);
            }
            catch (System.Exception ex)
            {
                Logging.writeLine("WSHScriptRunner::Run exception", ex);

                // The field can still be null here if creating the control threw on a first Run.
                if (_scriptingEngine != null && !string.IsNullOrEmpty(_scriptingEngine.Error.Description))
                {
                    Logging.writeLine(string.Format("WSHScriptRunner::Run script error='{0} at Line {1}, Column {2}'", _scriptingEngine.Error.Description, _scriptingEngine.Error.Line, _scriptingEngine.Error.Column), ex);
                }
            }
        }

        public override void Stop()
        {
            try
            {
                if (_scriptingEngine != null)
                {
                    object[] args = new object[] {  };
                    _scriptingEngine.Run("Unload", ref args);
                }
            }
            catch (System.Exception ex)
            {
                Logging.writeLine("WSHScriptRunner::Stop exception", ex);

                if (!string.IsNullOrEmpty(_scriptingEngine.Error.Description))
                {
                    Logging.writeLine(string.Format("WSHScriptRunner::Stop script error='{0} at Line {1}, Column {2}'", _scriptingEngine.Error.Description, _scriptingEngine.Error.Line, _scriptingEngine.Error.Column), ex);
                }
            }
            finally
            {
          
                // Reset runs even when Unload failed, and the field is cleared even when Reset
                // fails, so Stop always ends with no engine held.
                try
                {
                    if (_scriptingEngine != null)
                    {
                        _scriptingEngine.Reset();
                    }
                }
                catch (Exception ex)
                {
                    Logging.writeLine("WSHScriptRunner::Stop exception", ex);
                }
                finally
                {
                    _scriptingEngine = null;
                }
                
            }
        }

        public override void ProcessResult(string fieldId, string resultDetailJson)
        {
            try
            {
                if (_scriptingEngine != null)
                {
                    // The script's ProcessResult gets the field id and the result detail as a JSON
                    // string.
                    object[] args = { fieldId, resultDetailJson };
                    _scriptingEngine.Run("ProcessResult", ref args);
                }
            }
            catch (System.Exception ex)
            {
                Logging.writeLine("WSHScriptRunner::ProcessResult exception", ex);

                if (!string.IsNullOrEmpty(_scriptingEngine.Error.Description))
                {
                    Logging.writeLine(string.Format("WSHScriptRunner::ProcessResult script error='{0} at Line {1}, Column {2}'", _scriptingEngine.Error.Description, _scriptingEngine.Error.Line, _scriptingEngine.Error.Column), ex);
                }
            }
        }

		public override void ExecuteMethod(string methodName, params object[] parms)
		{
			try
			{
				if (_scriptingEngine != null)
				{
					// A null params array becomes an empty one, because Run takes the argument
					// array by reference.
					object[] args = parms == null ? new object[0] : parms;
					_scriptingEngine.Run(methodName, ref args);
				}
			}
			catch (System.Exception ex)
			{
				Logging.writeLine("WSHScriptRunner::ExecuteMethod exception", ex);

				if (!string.IsNullOrEmpty(_scriptingEngine.Error.Description))
				{
					Logging.writeLine(string.Format("WSHScriptRunner::ExecuteMethod script error='{0} at Line {1}, Column {2}'", _scriptingEngine.Error.Description, _scriptingEngine.Error.Line, _scriptingEngine.Error.Column), ex);
				}
			}
		}

        #endregion
    }
}
