/*
 * Holds the body text of one email as a plain settable string.
 */
namespace DesktopDictation.ProfileTraining.DataTraining.Data
{
    public class RawEmailItem
    {
        public string Body { get; set; }
    }
}
