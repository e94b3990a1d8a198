using System.Collections.Generic;
using DesktopDictation.Email;
using DesktopDictation.ProfileTraining.DataTraining.Data;
using Microsoft.Office.Interop.Outlook;

namespace DesktopDictation.ProfileTraining.DataTraining
{
  /// <summary>
  /// Gathers the latest message of each mail item in an Outlook default folder, one data object
  /// per e-mail with its paragraphs as data points, dated when it was sent.
  /// </summary>
  public class OutlookEmailDataGatherer : EmailDataGatherer
  {
    private readonly OutlookFolderInteropFactory _folderFactory;
    private readonly EmailFolderType _folderType;
    private MAPIFolder _folder;

    public OutlookEmailDataGatherer(OutlookFolderInteropFactory folderFactory, EmailFolderType folderType)
    {
      _folderFactory = folderFactory;
      _folderType = folderType;
    }

    /// <summary>
    /// Opens the folder; a failure is logged and leaves the gatherer disconnected.
    /// </summary>
    public void Connect()
    {
      try
      {
        _folder = _folderFactory.GetOutlookFolder(OutlookUtility.ConvertEmailFolderTypeEnumToOutlookFolderTypeEnum(_folderType));
        IsConnectedToSource = _folder != null;
      }
      catch (System.Exception ex)
      {
        Logging.writeLine("OutlookEmailDataGatherer: cannot open the " + _folderType + " folder", ex);
        IsConnectedToSource = false;
      }
    }

    public override int Count
    {
      get { return IsConnectedToSource ? _folder.Items.Count : 0; }
    }

    protected override IEnumerable<ITotalData> GatherDataDerivedImplementation()
    {
      foreach (object item in _folder.Items)
      {
        CurrentPosition++;
        MailItem mailItem = item as MailItem;
        if (mailItem == null)
          continue;
        yield return new EmailTotalData
                       {
                         DataPoints = GetEmailBodyWithoutPreviousEmailChain(new RawEmailItem { Body = mailItem.Body }),
                         DataAttributes = new EmailDataAttributes { DateTime = mailItem.SentOn }
                       };
      }
    }

    public override IDiscreteData CreateDiscreteDataPoint(DataAttributes dataAttributes, string dataPoint)
    {
      return new EmailDiscreteData { DataAttributes = dataAttributes, DataPoint = dataPoint };
    }
  }
}
