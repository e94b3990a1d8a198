/*
 * Declares control operations: reading current application data, querying the version and checking
 * client compatibility, a close notice, and exchanging script handlers and results as JSON
 * strings.
 */
namespace DesktopDictation.RemoteContract
{
    public interface IApplicationControl
    {
        RemoteAppData GetCurrentApp();
        void SaveCorrectionApp();
        string GetServerVersion();
        bool IsClientCompatible(string clientVersion);
        void ClientClose();

        void SetScriptedApplicationHandlers(string scriptedAppHandlersJson);
        void ProcessScriptResult(string fieldId, string resultDetailJson);
    }
}
