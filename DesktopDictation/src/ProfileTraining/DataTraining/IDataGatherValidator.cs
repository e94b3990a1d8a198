/*
 * Judges each discrete data point as valid or not, and exposes a Reset method.
 */
using System;
using DesktopDictation.ProfileTraining.DataTraining.Data;

namespace DesktopDictation.ProfileTraining.DataTraining
{
    public interface IDataGatherValidator
    {
        Boolean Validate(IDiscreteData data);

        void Reset();
    }
}
