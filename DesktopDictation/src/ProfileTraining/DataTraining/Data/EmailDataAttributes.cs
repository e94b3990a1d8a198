/*
 * Attributes for training data whose source is always reported as Email.
 */
namespace DesktopDictation.ProfileTraining.DataTraining.Data
{
    public class EmailDataAttributes : DataAttributes
    {
        public override DataSource DataSource
        {
            get { return DataSource.Email; }
        }
    }
}
