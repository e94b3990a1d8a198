/*
 * Sends keystrokes through AutoIt, either by the AutoItX COM object or by the AutoItX3 static
 * calls. The choice is made once, in the constructor: passing true creates the COM object and
 * every later call uses it, while passing false leaves it null so calls go to the static
 * functions.
 */
using System;
using System.Windows.Forms;
using ARS.Win32;
using System.Xml.Serialization;

using System.Collections.Concurrent;
using AutoItX3Lib;

namespace DesktopDictation.Macros {
    public class AutoItWrapper {
        AutoItX3Class autoItCom = null;


        public AutoItWrapper(Boolean useCom) {
            if(useCom)
                autoItCom = new AutoItX3Class();
        }

        public void Send(string strSendText, int nMode) {
            if(autoItCom != null)
                autoItCom.Send(strSendText, nMode);
            else
                AutoItX3.AU3_Send(strSendText,nMode);
        }

        public int ControlSend(string strTitle, string strText, string strControl, string strSendText, int nMode) {
            if(autoItCom != null)
                return autoItCom.ControlSend(strTitle, strText, strControl, strSendText, nMode);
            else
                return AutoItX3.AU3_ControlSend(strTitle, strText, strControl, strSendText, nMode);
        }
    }
}
