using System;
using System.Windows.Forms;
using BeldeRen;

namespace DesktopDictation.UI
{
    /// <summary>
    /// A tools window: a form around one of the tools controls, which it fills.
    /// </summary>
    public class FluencyForm : Form
    {
        private class OwnerWindow : IWin32Window
        {
            public OwnerWindow(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; private set; }
        }

        private readonly Control wrapped_;

        /// <summary>
        /// Raised when the window is first shown.
        /// </summary>
        public event EventHandler Opened;

        public FluencyForm(FormIdentifier formId, string title, Control wrapped)
        {
            FormId = formId;
            wrapped_ = wrapped;
            Text = title;
            ClientSize = wrapped.Size;
            StartPosition = FormStartPosition.CenterScreen;
            wrapped.Dock = DockStyle.Fill;
            Controls.Add(wrapped);
            Shown += (sender, e) =>
            {
                EventHandler handler = Opened;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            };
        }

        public FormIdentifier FormId { get; private set; }

        public void ShowInFront()
        {
            if (!Visible)
            {
                Show();
            }
            BringToFront();
            Activate();
        }

        public void ShowInFront(IntPtr ownerWindowHandle)
        {
            if (!Visible)
            {
                Show(new OwnerWindow(ownerWindowHandle));
            }
            BringToFront();
            Activate();
        }

        /// <summary>
        /// The control the window shows, as the type the caller expects.
        /// </summary>
        public T GetWrappedInstanceAs<T>() where T : class
        {
            T wrapped = wrapped_ as T;
            if (wrapped == null)
            {
                throw new InvalidCastException("The " + FormId + " window shows a " + wrapped_.GetType().Name + ", not a " + typeof(T).Name);
            }
            return wrapped;
        }
    }
}
