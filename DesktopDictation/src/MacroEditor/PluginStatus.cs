/*
 * Windows Forms control that lists the plugin entries passed with each custom deserialization
 * failure. The constructor must run on the main UI thread, and it subscribes Display to the static
 * MacroSerialization.CustomDeserializationFailed event. Dispose unsubscribes it so the static
 * event no longer holds a reference to this control. Display refills the one-column list from the
 * event's dictionary.
 */
using System.Drawing;
using System.Windows.Forms;
using UserControl=System.Windows.Forms.UserControl;

namespace DesktopDictation.MacroEditor
{
	public class PluginStatus : UserControl
	{
		#region Designer

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView listViewPlugins;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				MacroSerialization.CustomDeserializationFailed -=
					new MacroSerialization.CustomDeserializationHandler(Display);
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.listViewPlugins = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(463, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "The following plugin(s) are missing in this machine.  Call support for help";
			// 
			// listViewPlugins
			// 
			this.listViewPlugins.FullRowSelect = true;
			this.listViewPlugins.Location = new System.Drawing.Point(6, 40);
			this.listViewPlugins.MultiSelect = false;
			this.listViewPlugins.Name = "listViewPlugins";
			this.listViewPlugins.ShowGroups = false;
			this.listViewPlugins.Size = new System.Drawing.Size(691, 341);
			this.listViewPlugins.TabIndex = 1;
			this.listViewPlugins.UseCompatibleStateImageBehavior = false;
			this.listViewPlugins.View = System.Windows.Forms.View.Details;
			// 
			// PluginStatus
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8, 16);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.listViewPlugins);
			this.Controls.Add(this.label1);
			this.Name = "PluginStatus";
			this.Size = new System.Drawing.Size(793, 399);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#endregion

		#region Init

		public PluginStatus()
		{
		    UiThreadUtil.assertIsMainUiThread();
			InitializeComponent();
			MacroSerialization.CustomDeserializationFailed +=
				new MacroSerialization.CustomDeserializationHandler(Display);
			AddHeaders();
		}

		private void AddHeaders()
		{
			listViewPlugins.SuspendLayout();
			// A single column, 8 pixels narrower than the list; with the designer width of 691 it
			// is 683 wide.
			listViewPlugins.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  new System.Windows.Forms.ColumnHeader()
																						  {
																						  DisplayIndex = 0,
																						  Name = "col1",
																						  Text = "Plugin",
																						  TextAlign = System.Windows.Forms.HorizontalAlignment.Left,
																						  Width = listViewPlugins.Width-8}});
			listViewPlugins.ResumeLayout();
		}
		#endregion
		

	    #region Populate Views

		private void Display(System.Collections.Generic.Dictionary<string, string>  assembliesInUserProfile)
		{
		    // A null dictionary leaves the current rows in place.
		    if (assembliesInUserProfile != null)
			{
				bool useBackgroundColor = false;
				listViewPlugins.Items.Clear();
				foreach (var assemblyInfo in assembliesInUserProfile)
				{
					var lvi = new System.Windows.Forms.ListViewItem();
					// Rows alternate, starting plain, so the second, fourth and later even rows
					// are AliceBlue.
					if (useBackgroundColor)
				{
					lvi.BackColor = Color.AliceBlue;
				}
				useBackgroundColor = !useBackgroundColor;
					// Each row shows the key and the value joined by a comma and a space.
					lvi.Text = assemblyInfo.Key + ", " + assemblyInfo.Value;
					listViewPlugins.Items.Add(lvi);
				}
			}

		}
        #endregion
    }
}
