namespace DesktopDictation.ProfileTraining.DataTraining.Data
{
    using System;

    /// <summary>
    /// Base for the attributes attached to trainer data; subclasses fix which source the data came
    /// from.
    /// </summary>
    public abstract class DataAttributes
    {
        /// <summary>
        /// Gets/Sets the date time when the trainer data was created or modified.
        /// </summary>
        public DateTime DateTime { get; set; }
        
        /// <summary>
        /// Gets the data source type of attributes
        /// </summary>
        public abstract DataSource DataSource { get; }

        public override string ToString()
        {
            // Uses the current culture's default DateTime format, so the text differs between
            // machines.
            return string.Format("DateTime: {0}, DataSource: {1}", DateTime, DataSource);
        }
    }
}
