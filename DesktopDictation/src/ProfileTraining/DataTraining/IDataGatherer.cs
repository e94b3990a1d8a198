/*
 * Gathers data from a source as totals and builds discrete points from attributes and a string. It
 * reports its connection, count and current position. DataSource names the source kinds.
 */
using System;
using System.Collections.Generic;
using DesktopDictation.ProfileTraining.DataTraining.Data;

namespace DesktopDictation.ProfileTraining.DataTraining
{
    public interface IDataGatherer
    {
        IEnumerable<ITotalData> GatherData();
        IDiscreteData CreateDiscreteDataPoint(DataAttributes dataAttributes, String dataPoint);

        void Reset();

        Boolean IsConnectedToSource { get; }

        int Count { get; }

        int CurrentPosition { get; }
    }

    public enum DataSource
    {
        Email,
        Unknown,
    }
}
