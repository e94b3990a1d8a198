using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DesktopDictation.DomainSelection
{
    /// <summary>
    /// The tools window where the speaker chooses the recognition domain they dictate in, from
    /// the domains the appSetting Domains lists (comma-separated). The choice is saved in their
    /// settings and DomainChanged raised, so that the login manager loads it.
    /// </summary>
    public class DomainSelectionControl : UserControl
    {
        public delegate void DomainChangedDelegate(string domainName);

        private readonly FluencyFormFactory factory_;
        private readonly ListBox domains_ = new ListBox { Dock = DockStyle.Fill };

        public DomainSelectionControl(FluencyFormFactory factory)
        {
            factory_ = factory;
            Size = new Size(280, 200);
            string current = DomainRepository.GetCurrentDomainId(factory.AmccProperties.UserSettings);
            domains_.Items.AddRange(AppSettings.get("Domains", string.Empty).Split(',').Select(domain => domain.Trim())
                .Where(domain => domain.Length > 0).Cast<object>().ToArray());
            if (current != null && !domains_.Items.Contains(current))
            {
                domains_.Items.Add(current);
            }
            domains_.SelectedItem = current;
            var choose = new Button { Text = "Choose", Dock = DockStyle.Bottom };
            choose.Click += (sender, e) => ChooseDomain((string)domains_.SelectedItem);
            Controls.Add(domains_);
            Controls.Add(choose);
        }

        public void ChooseDomain(string domainName)
        {
            DorriNia.UserSettings userSettings = factory_.AmccProperties.UserSettings;
            if (domainName == null || userSettings == null || domainName == DomainRepository.GetCurrentDomainId(userSettings))
            {
                return;
            }
            userSettings.setProperty(DomainRepository.DomainNameProperty, domainName);
            factory_.AmccProperties.UserManager.asyncSaveSettings(userSettings);
            factory_.OnDomainChanged(domainName);
        }
    }
}
