/*
 * Holds email training data points together with their attributes. ToString puts each data point
 * on its own line, followed by the attributes.
 */
namespace DesktopDictation.ProfileTraining.DataTraining.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class EmailTotalData : ITotalData
    {
        public IEnumerable<string> DataPoints { get; set; }

        /// <summary>
        /// Gets/Sets the data attributes of this field.
        /// </summary>
        public DataAttributes DataAttributes { get; set; }

        public override string ToString()
        {
            // If DataPoints is null, ToArray throws an ArgumentNullException, so ToString needs it
            // to be set first.
            var stringDataPoints = string.Join(Environment.NewLine, DataPoints.ToArray());
            return string.Format("DataPoints: {0}, DateAttributes: {1}", stringDataPoints, DataAttributes);
        }
    }
}
