/*
 * Runs a set of data gatherers, turns every data point they yield into discrete data, filters it
 * through a validator and stores the valid items in a repository. Work runs synchronously through
 * ProcessAllGatherers or on a BackgroundWorker via ProcessAllGathersAsync, which captures the
 * caller's SynchronizationContext so progress events are posted back to it. Cancellation is
 * checked between gatherers, data objects and data points. Save and Rollback pass through to the
 * repository and refuse to run while the worker is busy.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace DesktopDictation.ProfileTraining.DataTraining
{
  public class GatheredDataProcessor : IGatheredDataProcessor
  {
    #region Private Fields
    private readonly IDataRepository _dataRepository;
    private readonly BackgroundWorker _backgroundWorker = new BackgroundWorker();
    private readonly List<IDataGatherer> _dataGatherers = new List<IDataGatherer>();
    /// <summary>
    /// Captured at the start of each async run, and null when the run starts from a thread without
    /// a context; in that case progress events fire on the worker thread.
    /// </summary>
    private SynchronizationContext _originatingContext;
    #endregion
    #region Constructors
    public GatheredDataProcessor(IDataGatherValidator validator, IDataRepository dataRepository)
    {
      _dataRepository = dataRepository;
      Validator = validator;
      _backgroundWorker.WorkerSupportsCancellation = true;
      _backgroundWorker.DoWork += InternalProcessAsync;
      _backgroundWorker.RunWorkerCompleted += InternalProcessCompleted;
    }

    #endregion
    #region IGatheredDataProcessor Members
    public int CountOfGatherers
    {
      get { return _dataGatherers.Count; }
    }

    public int CountOfConnectedGatherers
    {
      get
      {
        return _dataGatherers.Count(gatherer => gatherer.IsConnectedToSource);
      }
    }

    public IDataGatherValidator Validator { get; set; }
    public virtual bool IsProcessing
    {
      get { return _backgroundWorker.IsBusy; }
    }

    public bool AddGatherer(IDataGatherer dataGatherer)
    {
      if (IsDataGathererAlreadyAdded(dataGatherer))
        return false;
      _dataGatherers.Add(dataGatherer);
      return true;
    }

    private bool IsDataGathererAlreadyAdded(IDataGatherer dataGatherer)
    {
      // Duplicates are judged by runtime type, not by identity: a second instance of a gatherer
      // class that is already added is rejected, and AddGatherer returns false.
      return _dataGatherers.Any(x => x.GetType() == dataGatherer.GetType());
    }

    public void ProcessAllGathersAsync()
    {
      _originatingContext = SynchronizationContext.Current;
      // RunWorkerAsync throws InvalidOperationException if a run is already in progress.
      _backgroundWorker.RunWorkerAsync();
    }

    public bool ProcessAllGatherers()
    {
      foreach (var dataGatherer in _dataGatherers)
      {
        try
        {

          if (_backgroundWorker.CancellationPending)
            return false;

          if (!dataGatherer.IsConnectedToSource)
          {
            Logging.writeLine(string.Format("Warning: Data Gatherer '{0}' not connected to its source, so gathering for this gatherer will not occur.",
                    dataGatherer.GetType().Name));
            continue;
          }
          // One args object per gatherer is reused for all of its data objects, and
          // OnDataObjectGathered refreshes NumberCompleted from CurrentPosition before each raise.
          var dataGathered = new DataGatheredEventArgs(dataGatherer.CurrentPosition, dataGatherer.Count, dataGatherer);
          foreach (var dataObject in dataGatherer.GatherData())
          {
            if (_backgroundWorker.CancellationPending)
              return false;
            if (!ProcessDataPoints(dataGatherer, dataObject))
              return false;
            OnDataObjectGathered(dataGatherer, dataGathered);
          }
        }
        catch
        {
          // Any failure resets every gatherer, not only the failing one, and then rethrows; in an
          // async run the exception ends up in RunWorkerCompleted's Error.
          Logging.writeLine(string.Format("Error at position {0} of gatherer type {1}. Throwing to higher function.", dataGatherer.CurrentPosition, dataGatherer.GetType()));
          ResetDataGatherers();
          throw;
        }
      }
      return true;
    }



    public void CancelAsync()
    {
      // Only sets CancellationPending; the loops notice it at their next check, so processing
      // stops after the current data point.
      _backgroundWorker.CancelAsync();
    }

    public void Save()
    {
      if (IsProcessing)
        throw new InvalidOperationException("Cannot save while still processing.");
      if (_dataRepository.IsDirty)
        _dataRepository.Commit();
    }

    public void Rollback()
    {
      if (IsProcessing)
        throw new InvalidOperationException("Cannot save while still processing.");
      if (_dataRepository.IsDirty)
        _dataRepository.Rollback();
    }

    public event EventHandler<DataGatheredEventArgs> DataGathered;

    public event EventHandler<AsyncProcessingCompletedEventArgs> AsyncProcessingCompleted;
    #endregion
    private void InternalProcessAsync(Object sender, DoWorkEventArgs doWorkEventArgs)
    {
      var success = ProcessAllGatherers();
      // Marks the run cancelled when a check stopped it early or when cancellation arrived after
      // the last item, so the completed event reports Cancelled.
      doWorkEventArgs.Cancel = !success || _backgroundWorker.CancellationPending;
    }

    private void InternalProcessCompleted(Object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
    {
      // BackgroundWorker raises this on the context that started the run; Error and Cancelled are
      // forwarded without reading Result.
      if (AsyncProcessingCompleted == null) return;
        AsyncProcessingCompleted(this, new AsyncProcessingCompletedEventArgs(
        runWorkerCompletedEventArgs.Error, runWorkerCompletedEventArgs.Cancelled));
    }

    private void OnDataObjectGathered(IDataGatherer dataGatherer, DataGatheredEventArgs dataGatheredEventArgs)
    {
      dataGatheredEventArgs.NumberCompleted = dataGatherer.CurrentPosition;
      if (DataGathered != null)
      {
        // Posting is asynchronous, so the worker goes on without waiting for the handler, and the
        // handler may read a NumberCompleted that later items have already advanced.
        if (_originatingContext != null)
          _originatingContext.Post(state => DataGathered(this, state as DataGatheredEventArgs), dataGatheredEventArgs);
        else
          DataGathered(this, dataGatheredEventArgs);
      }
    }

    private bool ProcessDataPoints(IDataGatherer dataGatherer, Data.ITotalData dataObject)
    {
      foreach (var dataPoint in dataObject.DataPoints)
      {
        if (_backgroundWorker.CancellationPending)
          return false;
        var dataPointObject = dataGatherer.CreateDiscreteDataPoint(dataObject.DataAttributes, dataPoint);
        // Points that fail validation are dropped silently; only validated ones reach the
        // repository.
        if (Validator.Validate(dataPointObject))
          _dataRepository.AddData(dataPointObject);
      }
      return true;
    }

    private void ResetDataGatherers()
    {
      foreach (var dataGatherer in _dataGatherers)
      {
        dataGatherer.Reset();
      }
    }
  }
}
