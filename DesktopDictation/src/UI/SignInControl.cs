using System;
using System.Drawing;
using System.Windows.Forms;
using DorriNia;

namespace DesktopDictation.UI
{
    /// <summary>
    /// The sign-in window: the user and password typed go to the factory's CurrentProfileChanged
    /// on a copy of its server connection. With no user name typed there is no connection to
    /// sign in with, which the login manager takes as signing out.
    /// </summary>
    public class SignInControl : UserControl
    {
        private readonly FluencyFormFactory factory_;
        private readonly TextBox userName_ = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox password_ = new TextBox { Dock = DockStyle.Fill, UseSystemPasswordChar = true };

        public SignInControl(FluencyFormFactory factory)
        {
            factory_ = factory;
            Size = new Size(320, 110);
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3 };
            layout.Controls.Add(new Label { Text = "User name", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            layout.Controls.Add(userName_, 1, 0);
            layout.Controls.Add(new Label { Text = "Password", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            layout.Controls.Add(password_, 1, 1);
            var signIn = new Button { Text = "Sign in", Anchor = AnchorStyles.Right };
            signIn.Click += (sender, e) => SignIn();
            layout.Controls.Add(signIn, 1, 2);
            Controls.Add(layout);
        }

        public string UserName
        {
            get { return userName_.Text; }
            set { userName_.Text = value; }
        }

        public string Password
        {
            get { return password_.Text; }
            set { password_.Text = value; }
        }

        public void SignIn()
        {
            serverConnection connection = null;
            if (UserName.Trim().Length > 0 && factory_.ServerConnection != null)
            {
                connection = factory_.ServerConnection.clone();
                connection.userName = UserName.Trim();
                connection.password = Password;
            }
            Logging.writeLine("SignInControl: signing in as '" + UserName.Trim() + "'");
            factory_.OnCurrentProfileChanged(new CurrentProfileChangedEventArgs(connection));
            Form form = FindForm();
            if (form != null)
            {
                form.Close();
            }
        }
    }
}
