/*
 * Turns calls on the IEvents contract into ordinary .NET events. Each IEvents method checks
 * whether its matching Got* event has subscribers and, if so, raises it with this listener as
 * sender. The method's arguments are packed into the EventArgs subclass defined below for that
 * event. If nothing has subscribed, the call is simply dropped.
 */
using DesktopDictation.RemoteContract;
using log4net;
using log4net.Config;
using System;

namespace DesktopDictation.RemoteClient
{
    internal class EventListener : IEvents
    {
        /// <summary>
        /// Every event is declared as plain EventHandler, so a subscriber must cast the EventArgs
        /// it receives to the matching *Args class (for example ActiveWindowChangedArgs) to read
        /// the payload.
        /// </summary>
        public event EventHandler GotClientConnected;
        public event EventHandler GotActiveWindowChanged;
        public event EventHandler GotWriteLineToLog;
        public event EventHandler GotSSOUserUpdated;
        public event EventHandler GotAppSelectionChanged;
        public event EventHandler GotScriptFieldAdded;
        public event EventHandler GotScriptFieldRemoved;

        public void ClientConnected()
        {
            // Invoking a null delegate would throw NullReferenceException, so this check turns a
            // notification with no subscribers into a no-op rather than an error.
            if (GotClientConnected != null)
                GotClientConnected(this, EventArgs.Empty);
        }

        public void ActiveWindowChanged(string appType)
        {
            // appType is passed through unchecked, so a null or empty value reaches handlers as
            // is.
            if (GotActiveWindowChanged != null)
                GotActiveWindowChanged(this, new ActiveWindowChangedArgs(appType));
        }

        public void WriteLineToLog(string line)
        {
            if (GotWriteLineToLog != null)
                GotWriteLineToLog(this, new WriteLineToLogArgs(line));
        }

        public void SSOUserUpdated(string userId, string application, string authName, string authKey)
        {
            if (GotSSOUserUpdated != null)
                GotSSOUserUpdated(this, new SSOUserUpdatedArgs(userId, application, authName, authKey));
        }

        public void AppSelectionChanged(string leftContext, string rightContext, string selectedText, string selectableText)
        {
            if (GotAppSelectionChanged != null)
                GotAppSelectionChanged(this, new AppSelectionChangedArgs(leftContext, rightContext, selectedText, selectableText));
        }

        public void ScriptFieldAdded(string fieldId, string grammar)
        {
            if (GotScriptFieldAdded != null)
                GotScriptFieldAdded(this, new ScriptFieldAddedArgs(fieldId, grammar));
        }

        public void ScriptFieldRemoved(string fieldId)
        {
            // This event carries only the field id, with no grammar, unlike ScriptFieldAdded.
            if (GotScriptFieldRemoved != null)
                GotScriptFieldRemoved(this, new ScriptFieldRemovedArgs(fieldId));
        }
    }

    /// <summary>
    /// Payloads are public mutable fields, and one instance goes to every handler of an event, so a
    /// change made by one handler is seen by the handlers after it.
    /// </summary>
    public class ActiveWindowChangedArgs : EventArgs
    {
        public string appType;

        public ActiveWindowChangedArgs(string appType)
        {
            this.appType = appType;
        }
    }

    public class WriteLineToLogArgs : EventArgs
    {
        public string line;

        public WriteLineToLogArgs(string line)
        {
            this.line = line;
        }
    }

    public class SSOUserUpdatedArgs : EventArgs
    {
        public string userId;
        public string application;
        public string authName;
        public string authKey;

        public SSOUserUpdatedArgs(string userId, string application, string authName, string authKey)
        {
            this.userId = userId;
            this.application = application;
            this.authName = authName;
            this.authKey = authKey;
        }
    }

    public class AppSelectionChangedArgs : EventArgs
    {
        public string leftContext;
        public string rightContext;
        public string selectedText;
        public string selectableText;

        public AppSelectionChangedArgs(string leftContext, string rightContext, string selectedText, string selectableText)
        {
            this.leftContext = leftContext;
            this.rightContext = rightContext;
            this.selectedText = selectedText;
            this.selectableText = selectableText;
        }
    }

    public class ScriptFieldAddedArgs : EventArgs
    {
        public string fieldId;
        public string grammar;

        public ScriptFieldAddedArgs(string fieldId, string grammar)
        {
            this.fieldId = fieldId;
            this.grammar = grammar;
        }
    }

    public class ScriptFieldRemovedArgs : EventArgs
    {
        public string fieldId;

        public ScriptFieldRemovedArgs(string fieldId)
        {
            this.fieldId = fieldId;
        }
    }
}
