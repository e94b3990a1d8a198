/*
 * Compiles a script's source text at run time into an in-memory assembly. It then creates the
 * first type that implements IApplicationHandlerScript, loads it, and keeps it as the active
 * handler. Stop, ProcessResult and ExecuteMethod act only on that stored handler and do nothing
 * while it is null. Each member catches and logs its own exceptions, so callers never see compile
 * or script failures.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using System.CodeDom;

namespace DesktopDictation.Scripts
{
    public abstract class ScriptRunner
    {
        public abstract void Run(
            Script script, 
            IFieldManagerScript fieldManagerScript, 
            ScriptUtils scriptUtils);
        public abstract void Stop();
        public abstract void ProcessResult(string fieldId, string resultDetailJson);
        public abstract void ExecuteMethod(string methodName, params object[] parms);
    }

    public class DotNetScriptRunner : ScriptRunner
    {
        /// <summary>
        /// Null until Run completes a Load, and again after Stop.
        /// </summary>
        private IApplicationHandlerScript _appHandlerScript;

        public override void Run(            
            Script script, 
            IFieldManagerScript fieldManagerScript, 
            ScriptUtils scriptUtils)
        {
            try
            {
                // Create the compiler options.
                CompilerParameters compilerParameters = new CompilerParameters();
                // Builds a library in memory with no debug information. Warnings count as errors,
                // so any compiler warning makes Run fail.
                compilerParameters.GenerateExecutable = false;
                compilerParameters.TreatWarningsAsErrors = true;
                compilerParameters.IncludeDebugInformation = false;
                compilerParameters.GenerateInMemory = true;

                // Add references here.
                compilerParameters.ReferencedAssemblies.Add("mscorlib.dll");
                // References are given by file name; the /lib option set below lets the compiler
                // find the non-framework ones in the application directory.
                compilerParameters.ReferencedAssemblies.Add("System.dll");
                compilerParameters.ReferencedAssemblies.Add("System.Core.dll");
                compilerParameters.ReferencedAssemblies.Add("UIAutomationClient.dll");
                compilerParameters.ReferencedAssemblies.Add("UIAutomationTypes.dll");
                compilerParameters.ReferencedAssemblies.Add("WindowsBase.dll");
                compilerParameters.ReferencedAssemblies.Add("DD.ApplicationControl.dll");
                compilerParameters.ReferencedAssemblies.Add("Interop.AutoItX3Lib.dll");
                // JSON.NET support.
                compilerParameters.ReferencedAssemblies.Add("Newtonsoft.Json.dll");


                // Directory of this running assembly. It is quoted in the /lib option so paths
                // containing spaces still work.
                string ddDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

                // Add CompilerOptions, and specify path using variable, so we don't worry about installation folder.
                compilerParameters.CompilerOptions = "\"/lib:" + ddDir + "\"";

                Dictionary<string, string> providerOptions = new Dictionary<string,string>();
                // The v3.5 compiler is requested. The C# provider is used only when Language is
                // exactly "C#"; any other value, including null, selects the VB provider.
                providerOptions.Add("CompilerVersion", "v3.5");

                // Create provider.
                CodeDomProvider provider = (script.Language == "C#")
                    ? (CodeDomProvider)(new Microsoft.CSharp.CSharpCodeProvider(providerOptions))
                    : (CodeDomProvider)(new Microsoft.VisualBasic.VBCodeProvider(providerOptions));

                // Compile the code.
                CompilerResults results = provider.CompileAssemblyFromSource(compilerParameters, script.Code);

                // Errors also holds warnings, so together with TreatWarningsAsErrors any
                // diagnostic aborts the run. The thrown message lists each entry with its line and
                // column.
                if (results.Errors.Count > 0)
                {
                    string errors = "";
                    foreach (CompilerError error in results.Errors)
                    {
                        errors += string.Format("{0}{1} at Line {2}, Column {3}", Environment.NewLine, error.ErrorText, error.Line, error.Column);
                    }

                    throw new Exception("Script contains errors - " + errors);
                }

                
                    Type appHandlerType = null;
                
                    // Find the type that implements the application handler interface
                foreach (Type scriptType in results.CompiledAssembly.GetTypes())
                    {
                        if (typeof(IApplicationHandlerScript).IsAssignableFrom(scriptType))
                        {
                            appHandlerType = scriptType;
                            break;
                        }
                    }

                    if (appHandlerType == null)
                    {
                        throw new Exception(string.Format("Script does not contain a type that implements {0}", typeof(IApplicationHandlerScript)));
                    }

                    // CreateInstance needs a parameterless constructor on the found type;
                    // otherwise it throws and Run logs the failure.
                    IApplicationHandlerScript appHandlerScript = (IApplicationHandlerScript)Activator.CreateInstance(appHandlerType);
                    // The field is cleared before Load. If Load throws, no handler remains stored
                    // and later calls do nothing.
                    _appHandlerScript = null;
                    appHandlerScript.Load(fieldManagerScript, scriptUtils);
                    // The handler is stored only once Load has returned.
                    _appHandlerScript = appHandlerScript;
            }
            catch (Exception e)
            {
                Logging.writeLine("DotNetScriptRunner::Run exception", e);
            }
        }

        public override void Stop()
        {
            try
            {
                if (_appHandlerScript != null) _appHandlerScript.Unload();                
            }
            catch (Exception e)
            {
                Logging.writeLine("DotNetScriptRunner::Stop exception", e);
            }
            finally
            {
                // Cleared in finally, so the handler is dropped even when Unload throws.
                _appHandlerScript = null;
            }
        }

        public override void ProcessResult(string fieldId, string resultDetailJson)
        {
            try
            {
                if (_appHandlerScript != null) _appHandlerScript.ProcessResult(fieldId, resultDetailJson);
            }
            catch (Exception e)
            {
                Logging.writeLine("DotNetScriptRunner::ProcessResult exception", e);
            }
        }

        public override void ExecuteMethod(string methodName, params object[] parms)
        {
            try
            {
                if (_appHandlerScript != null)
                {
                    Type T = _appHandlerScript.GetType();
                    // methodName is looked up by name on the handler's runtime type. A missing
                    // method, wrong arguments, or an exception inside the method all end up in the
                    // log, not with the caller.
                    T.InvokeMember(methodName, BindingFlags.InvokeMethod, null, _appHandlerScript, parms);
                }
            }
            catch (Exception e)
            {
                Logging.writeLine("DotNetScriptRunner::ExecuteMethod exception", e);
            }
        }
    }

}
