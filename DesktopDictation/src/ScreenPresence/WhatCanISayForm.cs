using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DesktopDictation.Extensions;
using DorriNia;

namespace DesktopDictation.ScreenPresence
{
    /// <summary>
    /// "What can I say": the phrases the recognizer's grammar fields accept, besides dictation,
    /// listed in order.
    /// </summary>
    public class WhatCanISayForm : Form
    {
        private readonly ListBox phrases_ = new ListBox { Dock = DockStyle.Fill, Sorted = true };
        private AsyncRecognizer recognizer_;

        public WhatCanISayForm()
        {
            Text = "What can I say";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            Size = new Size(240, 360);
            Controls.Add(phrases_);
            VisibleChanged += (sender, e) => Refresh();
        }

        public string[] Phrases
        {
            get { return phrases_.Items.Cast<string>().ToArray(); }
        }

        public void setRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {
            recognizer_ = recognizer;
            Refresh();
        }

        /// <summary>
        /// Reads the recognizer's fields again, for fields added since.
        /// </summary>
        public override void Refresh()
        {
            phrases_.Items.Clear();
            if (recognizer_ != null)
            {
                phrases_.Items.AddRange(recognizer_.GetGrammarFields().Values.Distinct().Cast<object>().ToArray());
            }
            base.Refresh();
        }
    }
}
