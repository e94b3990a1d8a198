using System.Windows.Forms;

namespace DesktopDictation.DomainSelection
{
    /// <summary>
    /// The tools window where the speaker chooses a domain.
    /// </summary>
    public class DomainSelectionControl : UserControl
    {
        public delegate void DomainChangedDelegate(string domainName);
    }
}
