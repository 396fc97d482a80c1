/*
 * Shows the dock's physics and behaviour values from the static Settings class in one window and
 * writes every edit straight back to Settings, then calls StartUp.Instance.WriteSettings. On load
 * and in UpdateSettingsForm, the controls are filled from Settings. Each text box handler parses
 * its text through a TestText overload, which marks bad input red and keeps the old value. All
 * nine dock-position buttons share one click handler, which sets DockInfo's position and then
 * refreshes the environment, the dock form and the derived forces.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinPridaraDock
{
	public class SettingsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Backing field for Instance; it stays null until Instance is first read.
		/// </summary>
		public static SettingsForm instance = null;
		/// <summary>
		/// A closed form is disposed, so this builds a new form instead of handing back one that
		/// can no longer be shown.
		/// </summary>
		public static SettingsForm Instance
		{
			get
			{
				if(instance == null || instance.IsDisposed)
				{
					instance = new SettingsForm();
				}
				return instance;
			}
		}

		#region Generated Code
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox kText;
		private System.Windows.Forms.TextBox frictionText;
		private System.Windows.Forms.TextBox elasticityText;
		private System.Windows.Forms.TextBox gravityText;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox autoHideCheck;
		private System.Windows.Forms.CheckBox mouseOverBounceCheck;
		private System.Windows.Forms.CheckBox clickBounceCheck;
		private System.Windows.Forms.TextBox clickBounceHeight;
		private System.Windows.Forms.TextBox mouseOverBounceHeight;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button DockTL;
		private System.Windows.Forms.Button DockTC;
		private System.Windows.Forms.Button DockTR;
		private System.Windows.Forms.Button DockCL;
		private System.Windows.Forms.Button DockCC;
		private System.Windows.Forms.Button DockCR;
		private System.Windows.Forms.Button DockBL;
		private System.Windows.Forms.Button DockBC;
		private System.Windows.Forms.Button DockBR;
		#endregion

		public SettingsForm()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		private System.ComponentModel.Container components = null;
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.gravityText = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.elasticityText = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.frictionText = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.kText = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.clickBounceHeight = new System.Windows.Forms.TextBox();
			this.mouseOverBounceHeight = new System.Windows.Forms.TextBox();
			this.clickBounceCheck = new System.Windows.Forms.CheckBox();
			this.mouseOverBounceCheck = new System.Windows.Forms.CheckBox();
			this.autoHideCheck = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.DockBR = new System.Windows.Forms.Button();
			this.DockBC = new System.Windows.Forms.Button();
			this.DockBL = new System.Windows.Forms.Button();
			this.DockCR = new System.Windows.Forms.Button();
			this.DockCC = new System.Windows.Forms.Button();
			this.DockCL = new System.Windows.Forms.Button();
			this.DockTR = new System.Windows.Forms.Button();
			this.DockTC = new System.Windows.Forms.Button();
			this.DockTL = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.gravityText);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.elasticityText);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.frictionText);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.kText);
			this.groupBox1.Location = new System.Drawing.Point(4, 88);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(272, 100);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Physics Constants";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(4, 80);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(112, 16);
			this.label4.TabIndex = 7;
			this.label4.Text = "Gravity:";
			// 
			// gravityText
			// 
			this.gravityText.Location = new System.Drawing.Point(116, 76);
			this.gravityText.Name = "gravityText";
			this.gravityText.Size = new System.Drawing.Size(148, 20);
			this.gravityText.TabIndex = 6;
			this.gravityText.Text = "";
			this.gravityText.TextChanged += new System.EventHandler(this.gravityText_TextChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(4, 60);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 16);
			this.label3.TabIndex = 5;
			this.label3.Text = "Elasticity:";
			// 
			// elasticityText
			// 
			this.elasticityText.Location = new System.Drawing.Point(116, 56);
			this.elasticityText.Name = "elasticityText";
			this.elasticityText.Size = new System.Drawing.Size(148, 20);
			this.elasticityText.TabIndex = 4;
			this.elasticityText.Text = "";
			this.elasticityText.TextChanged += new System.EventHandler(this.elasticityText_TextChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(4, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "Friction:";
			// 
			// frictionText
			// 
			this.frictionText.Location = new System.Drawing.Point(116, 36);
			this.frictionText.Name = "frictionText";
			this.frictionText.Size = new System.Drawing.Size(148, 20);
			this.frictionText.TabIndex = 2;
			this.frictionText.Text = "";
			this.frictionText.TextChanged += new System.EventHandler(this.frictionText_TextChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(4, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "K (Spring Constant):";
			// 
			// kText
			// 
			this.kText.Location = new System.Drawing.Point(116, 16);
			this.kText.Name = "kText";
			this.kText.Size = new System.Drawing.Size(148, 20);
			this.kText.TabIndex = 0;
			this.kText.Text = "";
			this.kText.TextChanged += new System.EventHandler(this.kText_TextChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.clickBounceHeight);
			this.groupBox2.Controls.Add(this.mouseOverBounceHeight);
			this.groupBox2.Controls.Add(this.clickBounceCheck);
			this.groupBox2.Controls.Add(this.mouseOverBounceCheck);
			this.groupBox2.Controls.Add(this.autoHideCheck);
			this.groupBox2.Location = new System.Drawing.Point(0, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(276, 84);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "General";
			// 
			// clickBounceHeight
			// 
			this.clickBounceHeight.Location = new System.Drawing.Point(136, 56);
			this.clickBounceHeight.Name = "clickBounceHeight";
			this.clickBounceHeight.Size = new System.Drawing.Size(132, 20);
			this.clickBounceHeight.TabIndex = 4;
			this.clickBounceHeight.Text = "";
			this.clickBounceHeight.TextChanged += new System.EventHandler(this.clickBounceHeight_TextChanged);
			// 
			// mouseOverBounceHeight
			// 
			this.mouseOverBounceHeight.Location = new System.Drawing.Point(136, 36);
			this.mouseOverBounceHeight.Name = "mouseOverBounceHeight";
			this.mouseOverBounceHeight.Size = new System.Drawing.Size(132, 20);
			this.mouseOverBounceHeight.TabIndex = 3;
			this.mouseOverBounceHeight.Text = "";
			this.mouseOverBounceHeight.TextChanged += new System.EventHandler(this.mouseOverBounceHeight_TextChanged);
			// 
			// clickBounceCheck
			// 
			this.clickBounceCheck.Location = new System.Drawing.Point(8, 60);
			this.clickBounceCheck.Name = "clickBounceCheck";
			this.clickBounceCheck.Size = new System.Drawing.Size(128, 16);
			this.clickBounceCheck.TabIndex = 2;
			this.clickBounceCheck.Text = "Click Bounce";
			this.clickBounceCheck.CheckedChanged += new System.EventHandler(this.clickBounceCheck_CheckedChanged);
			// 
			// mouseOverBounceCheck
			// 
			this.mouseOverBounceCheck.Location = new System.Drawing.Point(8, 40);
			this.mouseOverBounceCheck.Name = "mouseOverBounceCheck";
			this.mouseOverBounceCheck.Size = new System.Drawing.Size(128, 16);
			this.mouseOverBounceCheck.TabIndex = 1;
			this.mouseOverBounceCheck.Text = "Mouse Over Bounce";
			this.mouseOverBounceCheck.CheckedChanged += new System.EventHandler(this.mouseOverBounceCheck_CheckedChanged);
			// 
			// autoHideCheck
			// 
			this.autoHideCheck.Location = new System.Drawing.Point(8, 20);
			this.autoHideCheck.Name = "autoHideCheck";
			this.autoHideCheck.Size = new System.Drawing.Size(128, 16);
			this.autoHideCheck.TabIndex = 0;
			this.autoHideCheck.Text = "Auto Hide Dock";
			this.autoHideCheck.CheckedChanged += new System.EventHandler(this.autoHideCheck_CheckedChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.DockBR);
			this.groupBox3.Controls.Add(this.DockBC);
			this.groupBox3.Controls.Add(this.DockBL);
			this.groupBox3.Controls.Add(this.DockCR);
			this.groupBox3.Controls.Add(this.DockCC);
			this.groupBox3.Controls.Add(this.DockCL);
			this.groupBox3.Controls.Add(this.DockTR);
			this.groupBox3.Controls.Add(this.DockTC);
			this.groupBox3.Controls.Add(this.DockTL);
			this.groupBox3.Location = new System.Drawing.Point(4, 192);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(272, 92);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Dock Position";
			// 
			// DockBR
			// 
			this.DockBR.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.DockBR.Location = new System.Drawing.Point(180, 64);
			this.DockBR.Name = "DockBR";
			this.DockBR.Size = new System.Drawing.Size(88, 23);
			this.DockBR.TabIndex = 8;
			this.DockBR.Text = "Bottom Right";
			this.DockBR.Click += new System.EventHandler(this.AnyDockPositionButton_Click);
			// 
			// DockBC
			// 
			this.DockBC.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.DockBC.Location = new System.Drawing.Point(92, 64);
			this.DockBC.Name = "DockBC";
			this.DockBC.Size = new System.Drawing.Size(88, 23);
			this.DockBC.TabIndex = 7;
			this.DockBC.Text = "Bottom Center";
			this.DockBC.Click += new System.EventHandler(this.AnyDockPositionButton_Click);
			// 
			// DockBL
			// 
			this.DockBL.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.DockBL.Location = new System.Drawing.Point(4, 64);
			this.DockBL.Name = "DockBL";
			this.DockBL.Size = new System.Drawing.Size(88, 23);
			this.DockBL.TabIndex = 6;
			this.DockBL.Text = "Bottom Left";
			this.DockBL.Click += new System.EventHandler(this.AnyDockPositionButton_Click);
			// 
			// DockCR
			// 
			this.DockCR.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.DockCR.Location = new System.Drawing.Point(180, 40);
			this.DockCR.Name = "DockCR";
			this.DockCR.Size = new System.Drawing.Size(88, 23);
			this.DockCR.TabIndex = 5;
			this.DockCR.Text = "Center Right";
			this.DockCR.Click += new System.EventHandler(this.AnyDockPositionButton_Click);
			// 
			// DockCC
			// 
			this.DockCC.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.DockCC.Location = new System.Drawing.Point(92, 40);
			this.DockCC.Name = "DockCC";
			this.DockCC.Size = new System.Drawing.Size(88, 23);
			this.DockCC.TabIndex = 4;
			this.DockCC.Text = "Center";
			this.DockCC.Click += new System.EventHandler(this.AnyDockPositionButton_Click);
			// 
			// DockCL
			// 
			this.DockCL.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.DockCL.Location = new System.Drawing.Point(4, 40);
			this.DockCL.Name = "DockCL";
			this.DockCL.Size = new System.Drawing.Size(88, 23);
			this.DockCL.TabIndex = 3;
			this.DockCL.Text = "Center Left";
			this.DockCL.Click += new System.EventHandler(this.AnyDockPositionButton_Click);
			// 
			// DockTR
			// 
			this.DockTR.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.DockTR.Location = new System.Drawing.Point(180, 16);
			this.DockTR.Name = "DockTR";
			this.DockTR.Size = new System.Drawing.Size(88, 23);
			this.DockTR.TabIndex = 2;
			this.DockTR.Text = "Top Right";
			this.DockTR.Click += new System.EventHandler(this.AnyDockPositionButton_Click);
			// 
			// DockTC
			// 
			this.DockTC.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.DockTC.Location = new System.Drawing.Point(92, 16);
			this.DockTC.Name = "DockTC";
			this.DockTC.Size = new System.Drawing.Size(88, 23);
			this.DockTC.TabIndex = 1;
			this.DockTC.Text = "Top Center";
			this.DockTC.Click += new System.EventHandler(this.AnyDockPositionButton_Click);
			// 
			// DockTL
			// 
			this.DockTL.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.DockTL.Location = new System.Drawing.Point(4, 16);
			this.DockTL.Name = "DockTL";
			this.DockTL.Size = new System.Drawing.Size(88, 23);
			this.DockTL.TabIndex = 0;
			this.DockTL.Text = "Top Left";
			this.DockTL.Click += new System.EventHandler(this.AnyDockPositionButton_Click);
			// 
			// SettingsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(278, 286);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "SettingsForm";
			this.Text = "WinPridara-Dock Settings";
			this.Load += new System.EventHandler(this.SettingsForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void SettingsForm_Load(object sender, System.EventArgs e)
		{
			// Setting Text from code raises TextChanged, so each of these lines also runs its
			// handler, which parses the value back and calls WriteSettings.
			kText.Text = Settings.SpringK.ToString();
			frictionText.Text = Settings.GlobalFrictionAmount.ToString();
			elasticityText.Text = Settings.Elasticity.ToString();
			gravityText.Text = Settings.GravityMagnitude.ToString();
			mouseOverBounceCheck.Checked = Settings.BounceEnable;
			mouseOverBounceHeight.Text = Settings.BounceForceMagnitude.ToString();
			clickBounceCheck.Checked = Settings.JumpEnable;
			clickBounceHeight.Text = Settings.JumpForceMagnitude.ToString();
			autoHideCheck.Checked = Settings.HideDockEnable;
		}

		/// <summary>
		/// Refreshes every control from Settings. It also enables each bounce-height box only while
		/// its matching option is on, so the boxes agree with the check boxes.
		/// </summary>
		public void UpdateSettingsForm()
		{
			kText.Text = Settings.SpringK.ToString();
			frictionText.Text = Settings.GlobalFrictionAmount.ToString();
			elasticityText.Text = Settings.Elasticity.ToString();
			gravityText.Text = Settings.GravityMagnitude.ToString();
			mouseOverBounceCheck.Checked = Settings.BounceEnable;
			mouseOverBounceHeight.Text = Settings.BounceForceMagnitude.ToString();
			mouseOverBounceHeight.Enabled = Settings.BounceEnable;
			clickBounceCheck.Checked = Settings.JumpEnable;
			clickBounceHeight.Text = Settings.JumpForceMagnitude.ToString();
			clickBounceHeight.Enabled = Settings.JumpEnable;
			autoHideCheck.Checked = Settings.HideDockEnable;
		}

		#region Change Handlers

		#region Color and Float Text Entries
		/// <summary>
		/// Resets the colour to white first, so a corrected entry clears an earlier red mark. On
		/// any parse failure, including empty text, the box turns red and def is returned. For
		/// example, "abc" returns the current setting, so it stays unchanged.
		/// </summary>
		private float TestText(TextBox tb, float def)
		{
			tb.BackColor = Color.White;
			try 
			{
				return System.Single.Parse(tb.Text, 
					System.Globalization.NumberStyles.Any);
			}
			catch(Exception)
			{
				tb.BackColor = Color.Red;
				return def;
			}
		}
		/// <summary>
		/// Same scheme for integers. Text that fails to parse or is outside the Int32 range throws,
		/// and def comes back.
		/// </summary>
		private int TestText(TextBox tb, int def)
		{
			tb.BackColor = Color.White;
			try 
			{
				return System.Int32.Parse(tb.Text, 
					System.Globalization.NumberStyles.Any);
			}
			catch(Exception)
			{
				tb.BackColor = Color.Red;
				return def;
			}
		}
		/// <summary>
		/// Expects "x,y", so "3,4" gives a Vector of (3, 4). The text is split on commas before
		/// parsing, so a comma can't act as a thousands separator here. Parts after the second are
		/// ignored. Text with no comma throws on values[1] and returns def.
		/// </summary>
		private Physics.Vector TestText(TextBox tb, Physics.Vector def)
		{
			tb.BackColor = Color.White;
			try 
			{
				string[] values = tb.Text.Split(',');
				float x = System.Single.Parse(values[0], 
					System.Globalization.NumberStyles.Any);
				float y = System.Single.Parse(values[1], 
					System.Globalization.NumberStyles.Any);
				return new Physics.Vector(x, y);
			}
			catch(Exception)
			{
				tb.BackColor = Color.Red;
				return def;
			}
		}
		#endregion

		#region Settings Changes
		/// <summary>
		/// Each handler passes the current setting as the fallback, so invalid text leaves the
		/// value as it was, and WriteSettings is still called. Which TestText overload runs depends
		/// on the setting's type.
		/// </summary>
		private void gravityText_TextChanged(object sender, System.EventArgs e)
		{
			Settings.GravityMagnitude = TestText(sender as TextBox, Settings.GravityMagnitude);
			StartUp.Instance.WriteSettings();
		}
		private void kText_TextChanged(object sender, System.EventArgs e)
		{
			Settings.SpringK = TestText(sender as TextBox, Settings.SpringK);
			StartUp.Instance.WriteSettings();
		}
		private void frictionText_TextChanged(object sender, System.EventArgs e)
		{
			Settings.GlobalFrictionAmount = TestText(sender as TextBox, Settings.GlobalFrictionAmount);
			StartUp.Instance.WriteSettings();
		}
		private void elasticityText_TextChanged(object sender, System.EventArgs e)
		{
			Settings.Elasticity = TestText(sender as TextBox, Settings.Elasticity);
			StartUp.Instance.WriteSettings();
		}
		private void mouseOverBounceHeight_TextChanged(object sender, System.EventArgs e)
		{
			Settings.BounceForceMagnitude = TestText(sender as TextBox, Settings.BounceForceMagnitude);
			StartUp.Instance.WriteSettings();
		}
		private void clickBounceHeight_TextChanged(object sender, System.EventArgs e)
		{
			Settings.JumpForceMagnitude = TestText(sender as TextBox, Settings.JumpForceMagnitude);
			StartUp.Instance.WriteSettings();
		}
		#endregion

		#region Option Changes
		private void autoHideCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			// Changes made while the check box is disabled are not stored.
			if(!autoHideCheck.Enabled) return;
			Settings.HideDockEnable = (sender as CheckBox).Checked;
			StartUp.Instance.WriteSettings();
		}
		private void mouseOverBounceCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!mouseOverBounceCheck.Enabled) return;
			// The chained assignment stores the flag and uses the same value to enable the height
			// box. The height can then be edited only while mouse-over bounce is on.
			mouseOverBounceHeight.Enabled = Settings.BounceEnable = (sender as CheckBox).Checked;
			StartUp.Instance.WriteSettings();
		}
		private void clickBounceCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!clickBounceCheck.Enabled) return;
			// Same pairing for click bounce and its height box.
			clickBounceHeight.Enabled = Settings.JumpEnable = (sender as CheckBox).Checked;
			StartUp.Instance.WriteSettings();
		}
		/// <summary>
		/// Enabling all nine buttons and then disabling the sender leaves only the chosen
		/// position's button disabled, which marks the current choice. The if chain matches the
		/// sender against each button field to pick the DockPositions value.
		/// </summary>
		private void AnyDockPositionButton_Click(object sender, System.EventArgs e)
		{
			DockTL.Enabled = DockTC.Enabled = DockTR.Enabled = true;
			DockCL.Enabled = DockCC.Enabled = DockCR.Enabled = true;
			DockBL.Enabled = DockBC.Enabled = DockBR.Enabled = true;
			(sender as Button).Enabled = false;
			if(sender.Equals(DockTL))
			{
				DockInfo.Instance.DockPosition = DockPositions.Top_Left;
			}
			else if(sender.Equals(DockTC))
			{
				DockInfo.Instance.DockPosition = DockPositions.Top_Center;
			}
			else if(sender.Equals(DockTR))
			{
				DockInfo.Instance.DockPosition = DockPositions.Top_Right;
			}
			else if(sender.Equals(DockCL))
			{
				DockInfo.Instance.DockPosition = DockPositions.Center_Left;
			}
			else if(sender.Equals(DockCC))
			{
				DockInfo.Instance.DockPosition = DockPositions.Center_Center;
			}
			else if(sender.Equals(DockCR))
			{
				DockInfo.Instance.DockPosition = DockPositions.Center_Right;
			}
			else if(sender.Equals(DockBL))
			{
				DockInfo.Instance.DockPosition = DockPositions.Bottom_Left;
			}
			else if(sender.Equals(DockBC))
			{
				DockInfo.Instance.DockPosition = DockPositions.Bottom_Center;
			}
			else if(sender.Equals(DockBR))
			{
				DockInfo.Instance.DockPosition = DockPositions.Bottom_Right;
			}
			// After the new position is stored, the environment is reset, the settings are saved
			// and the dock form is repositioned. The bounce, jump and gravity forces are then
			// recomputed, in that order.
			StartUp.Instance.ResetEnvironment();
			StartUp.Instance.WriteSettings();
			DockForm.Instance.UpdatePosition();
			Settings.UpdateBounceForce();
			Settings.UpdateJumpForce();
			Settings.UpdateGravity();
		}
		#endregion

		#endregion

	}
}
