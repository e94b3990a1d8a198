using Microsoft.Office.Interop.Outlook;

namespace DesktopDictation.ProfileTraining.DataTraining
{
    /// <summary>
    /// natural place for factored out duties how to make outlook interop mapi instance with parameter replacing method GetMapiNamespace(...)
    /// using this class can improve unit test & growth performance
    /// now feather duties with label: factory
    /// </summary>
    public class OutlookFolderInteropFactory
    {
        /// <summary>
        /// Virtual so tests can substitute a folder without starting Outlook.
        /// </summary>
        public virtual MAPIFolder GetOutlookFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders folderType)
        {
            // Starts or attaches to Outlook on every call.
            Microsoft.Office.Interop.Outlook.Application outlookApp = new Microsoft.Office.Interop.Outlook.Application();

            Microsoft.Office.Interop.Outlook.NameSpace nameSpace = (Microsoft.Office.Interop.Outlook.NameSpace)outlookApp.GetNamespace("MAPI");

            Microsoft.Office.Interop.Outlook.MAPIFolder folder = nameSpace.GetDefaultFolder(folderType);

            return folder;
        }
    }
}
