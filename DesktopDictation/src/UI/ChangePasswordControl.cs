using System;
using System.Drawing;
using System.Windows.Forms;
using DorriNia;
using DesktopDictation.Profiles;

namespace DesktopDictation.UI
{
    /// <summary>
    /// Changes the connection's user's password on the engine's server: the current password
    /// must be the connection's, and the new one typed twice.
    /// </summary>
    public class ChangePasswordControl : UserControl
    {
        private readonly IServerConnection connection_;
        private readonly TextBox current_ = new TextBox { Dock = DockStyle.Fill, UseSystemPasswordChar = true };
        private readonly TextBox new_ = new TextBox { Dock = DockStyle.Fill, UseSystemPasswordChar = true };
        private readonly TextBox confirm_ = new TextBox { Dock = DockStyle.Fill, UseSystemPasswordChar = true };
        private readonly Label message_ = new Label { AutoSize = true, ForeColor = Color.DarkRed };

        public ChangePasswordControl(IServerConnection connection)
        {
            connection_ = connection;
            Size = new Size(360, 150);
            // Rows 0 to 2 hold the three fields. Row 3 holds the message and the button.
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4 };
            string[] labels = { "Current password", "New password", "Confirm new password" };
            TextBox[] boxes = { current_, new_, confirm_ };
            for (int row = 0; row < labels.Length; row++)
            {
                layout.Controls.Add(new Label { Text = labels[row], AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
                layout.Controls.Add(boxes[row], 1, row);
            }
            var change = new Button { Text = "Change", Anchor = AnchorStyles.Right };
            // The boxes are read when the button is clicked, not when it is created.
            change.Click += (sender, e) => ChangePassword(current_.Text, new_.Text, confirm_.Text);
            layout.Controls.Add(message_, 0, 3);
            layout.Controls.Add(change, 1, 3);
            Controls.Add(layout);
        }

        /// <summary>
        /// Returns false, and says why, when the passwords don't fit or the server refuses.
        /// </summary>
        public bool ChangePassword(string currentPassword, string newPassword, string confirmedPassword)
        {
            // Checked locally against the password held by the connection, before any call to the
            // server. A null connection always fails here.
            if (connection_ == null || currentPassword != connection_.password)
            {
                message_.Text = "The current password is not right.";
            }
            else if (newPassword.Length == 0 || newPassword != confirmedPassword)
            {
                message_.Text = "Type the same new password twice.";
            }
            else
            {
                try
                {
                    // The cast needs a serverConnection. Any other IServerConnection throws here
                    // and lands in the catch below.
                    PasswordPolicyUtil.ChangePassword((serverConnection)connection_, newPassword);
                    // When there is no hosting form, success only returns true.
                    Form form = FindForm();
                    if (form != null)
                    {
                        form.DialogResult = DialogResult.OK;
                        form.Close();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    Logging.writeLine("ChangePasswordControl: the server refused the new password", ex);
                    message_.Text = "The server refused the new password.";
                }
            }
            // The boxes keep what was typed, so the user can correct it and try again.
            return false;
        }
    }
}
