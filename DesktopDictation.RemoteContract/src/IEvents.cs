/*
 * Declares callbacks that all return void: connection, window and selection changes, log lines,
 * user credential updates, and script fields added with a grammar or removed by id.
 */
namespace DesktopDictation.RemoteContract
{
    public interface IEvents
    {
        void ClientConnected();
        void ActiveWindowChanged(string appType);
        void WriteLineToLog(string line);
        void SSOUserUpdated(string userId, string application, string authName, string authKey);

        void AppSelectionChanged(string leftContext, string rightContext, string selectedText, string selectableText);

        void ScriptFieldAdded(string fieldId, string grammar);
        void ScriptFieldRemoved(string fieldId);
    }
}
