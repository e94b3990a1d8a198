/*
 * Coordinates added data gatherers. It counts all of them and the connected ones, processes them
 * synchronously or asynchronously with cancellation, then saves or rolls back. An optional
 * validator can be set, and events report gathered data and the completion of asynchronous
 * processing.
 */
using System;
using DesktopDictation.ProfileTraining.DataTraining.Data;

namespace DesktopDictation.ProfileTraining.DataTraining
{
    public interface IGatheredDataProcessor
    {
        Boolean AddGatherer( IDataGatherer dataGatherer);

        int CountOfGatherers { get; }
        int CountOfConnectedGatherers { get; }

        Boolean IsProcessing { get; }

        void ProcessAllGathersAsync();
        Boolean ProcessAllGatherers();
        void Save();
        void Rollback();
        void CancelAsync();

        IDataGatherValidator Validator
        {
            get;
            set;
        }

        event EventHandler<DataGatheredEventArgs> DataGathered;
        event EventHandler<AsyncProcessingCompletedEventArgs> AsyncProcessingCompleted;


    }
}
