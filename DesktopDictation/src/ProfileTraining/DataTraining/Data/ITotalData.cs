/*
 * A collection of string data points sharing one set of DataAttributes.
 */
using System;
using System.Collections.Generic;

namespace DesktopDictation.ProfileTraining.DataTraining.Data
{
    public interface ITotalData
    {
        IEnumerable<String> DataPoints { get; set; }

        DataAttributes DataAttributes { get; set; }
    }
}
