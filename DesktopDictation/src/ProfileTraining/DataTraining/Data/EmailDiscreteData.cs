/*
 * Holds one data point string with its DataAttributes as an IDiscreteData, and ToString formats
 * both for display.
 */
namespace DesktopDictation.ProfileTraining.DataTraining.Data
{
    public class EmailDiscreteData : IDiscreteData
    {
        public string DataPoint { get; set; }
        public DataAttributes DataAttributes { get; set; }

        public override string ToString()
        {
            return string.Format("DataPoints: {0}, DateAttributes: {1}", DataPoint, DataAttributes);
        }
    }
}
