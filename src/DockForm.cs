/*
 * Draws the dock as a borderless, semi-transparent rounded bar and slides it out of and back into
 * view at a screen edge. UpdatePosition reads the bar's size and place from DockInfo, snaps it to
 * the edge it touches, and sets the painted shape's resting offset and step. StartFadeAway and
 * StartFadeIn then run a 10 ms timer that moves that offset one pixel per tick. Dropped files are
 * filtered by TestLauncherPath and added through StartUp.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Timers;
using System.Drawing.Drawing2D;
using System.IO;

namespace WinPridaraDock
{
	public class DockForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Built by the static initializer; because the constructor is protected, other classes
		/// reach the form through Instance.
		/// </summary>
		private static DockForm instance = new DockForm();
		private bool hideDockEnable { get { return Settings.HideDockEnable; } }
		public static DockForm Instance
		{
			get { return instance; }
		}
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Timer fadeTimer;
		private float stopX = 0, stopY = 0;
		private float shiftX = 0, shiftY = 0;
		/// <summary>
		/// Per-tick step: -1 toward a top or left edge, 1 toward a bottom or right edge, and 0 on
		/// an axis that does not slide.
		/// </summary>
		private float fadeX = 0, fadeY = 0;
		private bool fadeIn = false;

		protected DockForm()
		{
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		private void DockForm_Load(object sender, System.EventArgs e)
		{
			// The tool-window style keeps the dock out of the taskbar and the Alt+Tab list.
			this.UpdatePosition();

			int oldStyle = Win32.GetWindowLong(this.Handle, Win32.GWL_EXSTYLE);
			Win32.SetWindowLong(this.Handle, Win32.GWL_EXSTYLE, oldStyle | Win32.WS_EX_TOOLWINDOW);
		}



		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.fadeTimer = new System.Windows.Forms.Timer(this.components);
			// 
			// fadeTimer
			// 
			this.fadeTimer.Interval = 10;
			this.fadeTimer.Tick += new System.EventHandler(this.fadeTimer_Tick);
			// 
			// DockForm
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 44);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "DockForm";
			this.Opacity = 0.6;
			this.ShowInTaskbar = false;
			this.Text = "DockForm";
			this.TransparencyKey = System.Drawing.Color.WhiteSmoke;
			this.Load += new System.EventHandler(this.DockForm_Load);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.DockForm_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.DockForm_DragEnter);

		}
		#endregion
		protected override void OnPaint(PaintEventArgs e)
		{
			int radius = 25;
			// WhiteSmoke is the TransparencyKey, so the corners and any area the path does not
			// cover show through.
			e.Graphics.Clear(Color.WhiteSmoke);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			GraphicsPath path = new GraphicsPath();

			path.AddArc(0, 0, radius, radius, 180, 90);
			path.AddArc(Width - radius - 1, 0, radius, radius, 270, 90);
			path.AddArc(Width - radius - 1, Height - radius - 1, radius, radius, 0, 90);
			path.AddArc(0, Height - radius - 1, radius, radius, 90, 90);
			path.CloseFigure();

			// A pure translation: a bottom dock of height 60 rests at shiftY 30, so only its upper
			// half lies inside the window.
			Matrix shift = new Matrix(
				1, 0, 
				0, 1,
				shiftX, shiftY);
			path.Transform(shift);
			Pen border = new Pen(Brushes.White, 2);

			e.Graphics.FillPath(Brushes.Blue, path);
			e.Graphics.DrawPath(border, path);
			border.Dispose();
			shift.Dispose();
			path.Dispose();



		}

		public void StartFadeAway()
		{
			if (hideDockEnable)
			{
				fadeIn = false;
				fadeTimer.Start();
			}
		}

		public void StartFadeIn()
		{
			fadeIn = true;
			// Make dock always on top until fade in has completed
			if (!TopMost && (shiftY != stopY || shiftX != stopX))
			{
				TopMost = true;
			}
			fadeTimer.Start();
		}

		private void fadeTimer_Tick(object sender, System.EventArgs e)
		{
			if (fadeIn)
			{
				// Whole-pixel steps from whole-number starts make the float equality exact. A top
				// dock of height 60 fades away from -30 to -60, then comes back in 30 ticks.
				if (shiftY == stopY && shiftX == stopX)
				{
					TopMost = false;
					fadeTimer.Stop();
				}
				else
				{
					if (shiftY != stopY)
						shiftY -= fadeY;
					if (shiftX != stopX)
						shiftX -= fadeX;
				}
			}
			else
			{
				// An axis with a zero step never moves, so a bar docked to no edge stops on the
				// first tick.
				if ((fadeX != 0 && Math.Abs(shiftX) < this.Width) || (fadeY != 0 && Math.Abs(shiftY) < this.Height))
				{
					shiftY += fadeY;
					shiftX += fadeX;
				}
				else
				{
					fadeTimer.Stop();
				}
			}
			Refresh();
		}

		#region Drag And Drop
		private void DockForm_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
			string file;
			foreach (string fileName in fileNames)
			{
				file = TestLauncherPath(fileName);
				if (file != null)
				{
					StartUp.Instance.AddShortcut(file);
					// Refresh UI elements
					StartUp.Instance.ResetEnvironment();
				}
			}
		}

		/// <summary>
		/// A shortcut is replaced by its target and tested again. A .lnk to a program returns the
		/// program's path, and one to a document returns null.
		/// </summary>
		public string TestLauncherPath(string file)
		{
			string ext = Path.GetExtension(file);
			switch (ext)
			{
				case ".lnk":	// Shell Shortcut
					ShellLink.ShellShortcut scut = new WinPridaraDock.ShellLink.ShellShortcut(file);
					return TestLauncherPath(scut.Path);
				case ".exe":	// Executable
				case ".bat":	// Batch File
				case ".scf":	// Shell Command File
					return file;
				default:
					return null;
			}
		}

		private void DockForm_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// A single file that fails the extension list or TestLauncherPath refuses the whole
			// drop.
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
			{
				bool legalFiles = true;
				string[] files =  (string[])e.Data.GetData(DataFormats.FileDrop);
				foreach (string file in files)
				{
					string ext = Path.GetExtension(file);
					switch (ext)
					{
						case ".lnk":	// Shell Shortcut
						case ".scf":	// Shell Command File
						case ".exe":	// Windows 95 Compatible Excutable
						case ".bat":	// DOS Batch File
							break;
						default:
							legalFiles = false;
							break;
					}
					if (TestLauncherPath(file) == null)
					{
						legalFiles = false;
					}
				}


				if (legalFiles)
					e.Effect = DragDropEffects.All;
				else
					e.Effect = DragDropEffects.None;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}
		#endregion

		public void UpdatePosition()
		{
			this.Width = DockInfo.Instance.dockWidth;
			this.Height = DockInfo.Instance.dockHeight;

			this.Top = DockInfo.Instance.dockTop;
			this.Left = DockInfo.Instance.dockLeft;

			// Half the height is hidden above the top edge; integer division makes a height of 45
			// rest at -22.
			if (this.Top <= WorkSpace.TotalArea.Top)
			{
				this.Top = WorkSpace.TotalArea.Top;

				this.stopY = this.shiftY = this.Height/-2;
				this.fadeY = -1;
			}
			else if (this.Bottom >= WorkSpace.TotalArea.Bottom)
			{
				this.Top = WorkSpace.TotalArea.Bottom - this.Height;

				this.stopY = this.shiftY = this.Height/2;
				this.fadeY = 1;
			}
			else
			{
				this.stopY = this.shiftY = 0;
				this.fadeY = 0;
			}

			if (this.Left <= WorkSpace.TotalArea.Left)
			{
				this.Left = WorkSpace.TotalArea.Left;

				this.stopX = this.shiftX = this.Width/-2;
				this.fadeX = -1;
			}
			else if (this.Right >= WorkSpace.TotalArea.Right)
			{
				this.Left = WorkSpace.TotalArea.Right - this.Width;

				this.stopX = this.shiftX = this.Width/2;
				this.fadeX = 1;
			}
			else
			{
				this.stopX = this.shiftX = 0;
				this.fadeX = 0;
			}
		}

		public bool IsMouseOver
		{
			// A top-level form's Bounds are in screen coordinates, matching Cursor.Position.
			get { return this.Bounds.Contains(Cursor.Position); }
		}

	}
}
