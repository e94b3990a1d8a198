// Stand-in for the AutoItX interop that the macro key sender (Macros.AutoItWrapper) calls, which no
// package serves: the COM object bound late by its registered name, and the DLL's exports. Both
// exist only on Windows with AutoItX installed.
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace AutoItX3Lib
{
    public class AutoItX3Class
    {
        private readonly object autoIt_;

        public AutoItX3Class()
        {
            Type type = Type.GetTypeFromProgID("AutoItX3.Control");
            if (type == null)
            {
                throw new COMException("AutoItX3.Control is not registered");
            }
            autoIt_ = Activator.CreateInstance(type);
        }

        public void Send(string strSendText, int nMode)
        {
            Call("Send", strSendText, nMode);
        }

        public int ControlSend(string strTitle, string strText, string strControl, string strSendText, int nMode)
        {
            return Convert.ToInt32(Call("ControlSend", strTitle, strText, strControl, strSendText, nMode));
        }

        private object Call(string method, params object[] args)
        {
            return autoIt_.GetType().InvokeMember(method, BindingFlags.InvokeMethod, null, autoIt_, args);
        }
    }
}

namespace ARS.Win32
{
    public static class AutoItX3
    {
        [DllImport("AutoItX3.dll", CharSet = CharSet.Unicode)]
        public static extern void AU3_Send(string strSendText, int nMode);

        [DllImport("AutoItX3.dll", CharSet = CharSet.Unicode)]
        public static extern int AU3_ControlSend(string strTitle, string strText, string strControl, string strSendText, int nMode);
    }
}
