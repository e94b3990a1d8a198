/*
 * One string data point paired with its DataAttributes.
 */
using System;

namespace DesktopDictation.ProfileTraining.DataTraining.Data
{
    public interface IDiscreteData
    {
        String DataPoint { get; set; }

        DataAttributes DataAttributes { get; set; }
    }
}
