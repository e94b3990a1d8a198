/*
 * Reports the progress of an IDataGatherer: how many items are done out of the total possible,
 * plus the gatherer itself. Only NumberCompleted can change after construction; the other two
 * values are fixed.
 */
using System;

namespace DesktopDictation.ProfileTraining.DataTraining
{
    /// <summary>
    /// args needed for the DataGathered Event
    /// </summary>
    public class DataGatheredEventArgs : EventArgs
    {
        public int NumberCompleted { get; set; }
        public int TotalPossibleToComplete { get; private set; }
        public IDataGatherer DataGatherer { get; private set; }

        public DataGatheredEventArgs(int numberCompleted, int totalPossibleToComplete, IDataGatherer dataGatherer)
        {
            NumberCompleted = numberCompleted;
            TotalPossibleToComplete = totalPossibleToComplete;
            DataGatherer = dataGatherer;
        }
    }
}
