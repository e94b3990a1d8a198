/*
 * Feeds discrete data into word trainers, keeping one trainer and one date range per data source.
 * AddData creates both entries the first time a source appears, passes the point to that trainer
 * and widens the source's range. Commit stamps each trainer with its source name and its range in
 * seconds, commits it and drops the entries. The two dictionaries gain, lose and clear keys
 * together.
 */
using DorriNia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DesktopDictation.ProfileTraining.DataTraining
{
  public class LmWordTrainerDataRepository : IDataRepository
  {
    private readonly AsyncRecognizerFactory _asyncRecognizerFactory;
    private readonly AsyncRecognizer _asyncRecognizer;
    private Dictionary<DataSource, LMWordTrainer> _dataTrainersByDataSource = new Dictionary<DataSource, LMWordTrainer>();
    private Dictionary<DataSource, DateRange> _dateRangeForDataSource = new Dictionary<DataSource, DateRange>();


    /// <param name="asyncRecognizer">Final parameter in constructor in order for IOC to resolve.</param>
    public LmWordTrainerDataRepository(AsyncRecognizerFactory asyncRecognizerFactory, AsyncRecognizer asyncRecognizer)
    {
      _asyncRecognizerFactory = asyncRecognizerFactory;
      _asyncRecognizer = asyncRecognizer;
    }
    #region Implementation of IDataRepository
    public bool IsDirty
    {
      // True whenever at least one source has received data since the last commit or rollback.
      get { return _dataTrainersByDataSource.Count != 0; }
    }
    #endregion

    #region implementation of IDataRepository
    public void AddData(Data.IDiscreteData dataObject)
    {
      CreateTrainerDictionariesIfDoesNotExist(dataObject);
      // The indexer cannot miss here because the previous call guarantees an entry for this
      // source.
      _dataTrainersByDataSource[dataObject.DataAttributes.DataSource].AddData(dataObject.DataPoint);
      UpdateDataSourceDateRange(dataObject);
    }

    /// <summary>
    /// Sets the final data source and date range on each word trainer, commits its data,
    /// then removes the committed data sources.  If nothing is dirty, just returns.
    /// </summary>
    public void Commit()
    {
      if (!IsDirty)
        return;
      List<DataSource> listOfDataSourcesToRemove = new List<DataSource>();
      try
      {
        foreach (var entry in _dataTrainersByDataSource)
        {
          var dataSource = entry.Key;
          var wordTrainer = entry.Value;
          var dateRange = _dateRangeForDataSource[dataSource];
          SetFinalTrainerDataPoints(dateRange, dataSource, wordTrainer);
          CommitTrainerData(wordTrainer);
          listOfDataSourcesToRemove.Add(dataSource);
        }
      }
      finally
      {
        // Runs even if a trainer's commit throws: sources committed before the failure are
        // removed, while the failing one and any not yet reached stay for a later Commit or
        // Rollback.
        RemoveDataSourcesFromDictionaries(listOfDataSourcesToRemove);
      }
    }

    public void Rollback()
    {
      _dataTrainersByDataSource.Clear();
      _dateRangeForDataSource.Clear();
    }
    #endregion

    #region Private Methods
    private void RemoveDataSourcesFromDictionaries(ICollection<DataSource> listOfDataSourcesToRemove)
    {
      // Rebuilds each dictionary without the committed keys instead of removing them in place;
      // with an empty list the contents stay the same but new dictionaries are created.
      _dataTrainersByDataSource =
        _dataTrainersByDataSource.Where(x => !listOfDataSourcesToRemove.Contains(x.Key))
                                 .ToDictionary(entry => entry.Key, entry => entry.Value);
      _dateRangeForDataSource =
        _dateRangeForDataSource.Where(x => !listOfDataSourcesToRemove.Contains(x.Key))
                               .ToDictionary(entry => entry.Key, entry => entry.Value);
    }

    /// <summary>
    /// if the dictionaries do not yet exist for the given data source,
    /// create them.
    /// </summary>
    /// <param name="dataObject">data object</param>
    private void CreateTrainerDictionariesIfDoesNotExist(Data.IDiscreteData dataObject)
    {
      var dataSource = dataObject.DataAttributes.DataSource;
      if (_dataTrainersByDataSource.ContainsKey(dataSource))
        return;

      LMWordTrainer wordTrainer = _asyncRecognizerFactory.constructLMWordTrainer2(_asyncRecognizer,
                                                                                  100,
                                                                                  6);
      _dataTrainersByDataSource.Add(dataSource, wordTrainer);
      // The sentinel range MaxValue..MinValue makes the first data point set both ends: a first
      // timestamp T is below MaxValue and above MinValue, so StartDate and EndDate both become T.
      _dateRangeForDataSource.Add(dataSource,
                                  new DateRange
                                    {
                                      StartDate = DateTime.MaxValue,
                                      EndDate = DateTime.MinValue
                                    });
    }

    private void UpdateDataSourceDateRange(Data.IDiscreteData dataObject)
    {
      var dataSource = dataObject.DataAttributes.DataSource;
      var newDateTime = dataObject.DataAttributes.DateTime;
      DateTime currentMinDateTime = _dateRangeForDataSource[dataSource].StartDate;
      DateTime currentMaxDateTime = _dateRangeForDataSource[dataSource].EndDate;
      // DateRange is changed in place through the indexer, which compiles only because it is a
      // reference type. Example: with a range of 10:00..12:00, a new 09:30 lowers StartDate only,
      // and 11:00 changes nothing.
      if (newDateTime < currentMinDateTime)
        _dateRangeForDataSource[dataSource].StartDate = newDateTime;
      if (newDateTime > currentMaxDateTime)
        _dateRangeForDataSource[dataSource].EndDate = newDateTime;
    }
    #endregion

    #region private static methods
    private static void SetFinalTrainerDataPoints(DateRange dateRange, DataSource dataSource, LMWordTrainer wordTrainer)
    {
      wordTrainer.SetDataSource(dataSource.ToString());
      // ToLocalTime treats an unspecified-kind DateTime as UTC, so this is the Unix epoch in local
      // time, and subtracting it from local timestamps gives Unix seconds. For example, with a +2h
      // offset the epoch becomes 02:00, and 02:01 local gives 60. The int cast drops fractional
      // seconds.
      DateTime epoch = new DateTime(1970, 1, 1).ToLocalTime();
      // The trainer takes the range in seconds since the epoch.
      wordTrainer.SetDateRange((int)(dateRange.StartDate - epoch).TotalSeconds, (int)(dateRange.EndDate - epoch).TotalSeconds);
    }

    private static void CommitTrainerData(LMWordTrainer wordTrainer)
    {
      wordTrainer.CommitData();
    }
    #endregion
  }
}
