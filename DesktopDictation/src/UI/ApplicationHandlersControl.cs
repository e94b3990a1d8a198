using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DesktopDictation.Scripts;
using Newtonsoft.Json;

namespace DesktopDictation.UI
{
    /// <summary>
    /// Lists, read-only, the scripted application handlers that apply to the speaker: their own
    /// and those of their groups (the setting DD.ScriptedApplicationHandlers, JSON by name).
    /// </summary>
    public class ApplicationHandlersControl : UserControl
    {
        public const string HandlersProperty = "DD.ScriptedApplicationHandlers";

        public ApplicationHandlersControl(FluencyFormFactory factory)
        {
            Size = new Size(420, 220);
            var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add("Name", 120);
            list.Columns.Add("Window title", 200);
            list.Columns.Add("Application", 90);
            AmccProperties speaker = factory.AmccProperties;
            // Without speaker settings or a user manager, the list stays empty.
            if (speaker.UserSettings != null && speaker.UserManager != null)
            {
                DorriNia.UserSettings effective = speaker.UserManager.getEffectiveSettings(speaker.UserSettings.getSpeakerId());
                if (effective.hasProperty(HandlersProperty))
                {
                    // Json.NET builds each handler through its public parameterless constructor,
                    // so a missing Script still ends up as an empty Script.
                    var handlers = JsonConvert.DeserializeObject<Dictionary<string, ScriptedApplicationHandler>>(effective.getProperty(HandlersProperty));
                    foreach (ScriptedApplicationHandler handler in handlers.Values)
                    {
                        // The Application column shows the enum name, or is blank when Application
                        // has no value.
                        list.Items.Add(new ListViewItem(new[] { handler.Name, handler.WindowTitle, handler.Application.HasValue ? handler.Application.ToString() : "" }));
                    }
                }
            }
            Controls.Add(list);
        }
    }
}
