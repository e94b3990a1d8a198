/*
 * Event data carrying the Context of an application selection change, set once at construction and
 * read-only to handlers.
 */
using System;
using EvnoRexEditCtrl2Lib;
using DesktopDictation.Scripts;
using Microsoft.Win32;
using mshtml;
using Newtonsoft.Json;


namespace DesktopDictation.DictationTarget
{
    public class AppSelectionChangedArgs : EventArgs
    {
        public AppSelectionChangedArgs(Context context)
        {
            this.context = context;
        }
        public Context context { get; private set; }
    }
}
