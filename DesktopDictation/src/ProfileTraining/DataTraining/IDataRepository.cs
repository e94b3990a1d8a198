/*
 * Collects discrete data points, reports pending changes through IsDirty, and commits or rolls
 * them back.
 */
using System;
using DesktopDictation.ProfileTraining.DataTraining.Data;

namespace DesktopDictation.ProfileTraining.DataTraining
{
    public interface IDataRepository
    {

        Boolean IsDirty { get; } 

        void AddData(IDiscreteData dataObject);

        void Commit();

        void Rollback();
    }
}
