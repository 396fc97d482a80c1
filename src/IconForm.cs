/*
 * Shows one launcher as a borderless, always-on-top window that holds only the file's shell icon
 * and is tied to a physics entity. The public constructor loads the icon before the form loads,
 * and OnLoad and OnResize keep the window at the icon's size. SetupPhysics adds an entity that a
 * spring pulls to the dock anchor, so DockInfo.SetupPhysics must run first. A left press hands the
 * icon to WorkSpace as the dragged one and makes it ten times heavier until release. A short press
 * that barely moves the window starts the file on its own thread, and the context menu removes the
 * launcher and its physics.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Timers;
using System.IO;
using WinPridaraDock.Physics.Constraints;
using WinPridaraDock.Physics.Connectors;
using WinPridaraDock.Physics.Entities;
using WinPridaraDock.Physics;
using WinPridaraDock.Physics.Forces;
using System.Drawing.Drawing2D;
using System.Xml.XPath;


namespace WinPridaraDock
{
	public class IconForm : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private string file;
		private Bitmap exeIcon;

		bool _isMouseDown = false;
		/// <summary>
		/// Idle means there is no entity yet, or it moved under 2 pixels on both axes since the
		/// previous step; a move of 1.5 by 1.9 counts as idle.
		/// </summary>
		public bool IsIdle
		{
			get
			{
				if (entity == null)
					return true;
				if (Math.Abs(entity.Position.X - entity.PreviousPosition.X) < 2F 
					&& Math.Abs(entity.Position.Y - entity.PreviousPosition.Y) < 2F)
					return true;
				return false;
			}
		}

		public bool IsMouseDown
		{
			get { return _isMouseDown; }
		}

		ContextMenu removeMenu;
		MenuItem removeMenuItem;

		Entity entity;
		Polygon polygon;

		/// <summary>
		/// Longest press, in seconds, that still counts as a click.
		/// </summary>
		public static float MouseClickDuration = 2.0F;
		Point mouseStart;
		DateTime mouseStartTime;

		public WinPridaraDock.Physics.Entities.Entity Entity { get { return entity; } }
		public bool IsMouseOver
		{
			// Stays true while the icon is held, even after the cursor leaves the window.
			get { return this.Bounds.Contains(Cursor.Position) || _isMouseDown; }
		}
		Spacer spacer1;
		Spacer spacer2;
		Spacer spacer3;
		Spacer spacer4;

		public Spacer Spacer1
		{
			get { return spacer1; }
			set { spacer1 = value; }
		}
		public Spacer Spacer2
		{
			get { return spacer2; }
			set { spacer2 = value; }
		}
		public Spacer Spacer3
		{
			get { return spacer3; }
			set { spacer3 = value; }
		}
		public Spacer Spacer4
		{
			get { return spacer4; }
			set { spacer4 = value; }
		}
		Spring spring;

		/// <summary>
		/// Set once the window has moved more than 10 pixels since the press, which turns the press
		/// into a drag and blocks the launch.
		/// </summary>
		bool hasMoved = false;

		private IconForm()
		{
			InitializeComponent();

			SetupMenu();
		}
		public IconForm(string file) : this()
		{
			this.file = file;
			GetIcon();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// IconForm
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Red;
			this.ClientSize = new System.Drawing.Size(56, 56);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "IconForm";
			this.ShowInTaskbar = false;
			this.Text = "IconForm";
			this.TopMost = true;
			this.TransparencyKey = System.Drawing.Color.Red;
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.IconForm_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.IconForm_DragEnter);
		}
		#endregion

		public void Randomize()
		{
			// Picks a start inside the work area. The area must be at least as large as the
			// window, because Random.Next rejects a negative bound.
			entity.SetPosition(WorkSpace.TotalArea.Left + StartUp.Rand.Next(WorkSpace.TotalArea.Width - this.Width), 
				WorkSpace.TotalArea.Top + StartUp.Rand.Next(WorkSpace.TotalArea.Height - this.Height));
		}

		public void SetupPhysics()
		{
			// Setup Physics
			entity = StartUp.Instance.Model.AddEntity(200, 200, 12f, this);

			// Rest length 0 pulls the icon right onto the dock anchor, which must already exist in
			// DockInfo.Entity.
			spring = StartUp.Instance.Model.AddSpring(
				this.entity, 
				DockInfo.Instance.Entity, 
				0, 
				Settings.SpringK);

			entity.AddForce(Friction.GlobalFriction);
			entity.AddForce(Gravity.GravityForce);

			Randomize();
		}

		private void SetupMenu()
		{
			removeMenu = new ContextMenu();
			removeMenuItem = new MenuItem();

			removeMenuItem.Index = 0;
			removeMenuItem.Text = "Remove Launcher";
			removeMenuItem.Click += new System.EventHandler(removeMenuItem_Click);

			removeMenu.MenuItems.AddRange(new MenuItem[] {removeMenuItem});

			this.ContextMenu = removeMenu;
		}

		private void GetIcon()
		{
			SHFILEINFO shinfo = new SHFILEINFO();
			uint flags = Win32.SHGFI_ICON | Win32.SHGFI_LARGEICON;
			Win32.SHGetFileInfo(file, 0, ref shinfo, (uint) System.Runtime.InteropServices.Marshal.SizeOf (shinfo), flags);
			// The icon handle from SHGetFileInfo is wrapped here and copied to a bitmap; a file that
			// gives no icon gets the application icon. OnLoad sizes the window to that bitmap, so
			// GetIcon must run before the form loads.
			System.Drawing.Icon fileIcon = shinfo.hIcon == IntPtr.Zero ? SystemIcons.Application : System.Drawing.Icon.FromHandle(shinfo.hIcon);
			exeIcon = fileIcon.ToBitmap();
		}
		
		private void StartProcessThreadStart()
		{
			// Runs on its own thread so a slow start does not block the form. A file that Windows
			// cannot start raises Win32Exception, which is only written to the console.
			Process launcher = new Process();
			launcher.StartInfo.FileName = file;
			try
			{
				launcher.Start();
			}
			catch(System.ComponentModel.Win32Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}

		protected override void OnClick(EventArgs e)
		{
			// WinForms raises Click before MouseUp, so _isMouseDown is still set here after a left
			// press.
			TimeSpan duration = DateTime.Now.Subtract(mouseStartTime);
			

			if (this._isMouseDown && !hasMoved && duration.TotalSeconds < IconForm.MouseClickDuration)
			{
				Thread thread = new Thread(new ThreadStart(StartProcessThreadStart));
				thread.Start();

				if (Settings.JumpEnable) entity.AddInstantForce(Settings.JumpForce);
			}
			base.OnClick (e);
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Holds the icon on the cursor anchor, heavier while held; OnMouseUp undoes both.
				_isMouseDown = true;
				// The window's position is recorded, not the cursor's; OnMouseMove measures travel
				// against it.
				mouseStart = new Point(this.Left, this.Top);
				mouseStartTime = DateTime.Now;
				hasMoved = false;
				WorkSpace.Instance.DraggingIcon = entity;
				entity.Mass *= 10F;
			}
			base.OnMouseDown (e);
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if (_isMouseDown)
			{
				// Only a left release clears the flag, but any release while held restores the
				// mass and clears WorkSpace's dragged icon.
				_isMouseDown = e.Button != MouseButtons.Left;
				WorkSpace.Instance.DraggingIcon = null;
				entity.Mass /= 10F;
			}
		}

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if (_isMouseDown)
			{
				int y = this.Top - mouseStart.Y;
				int x = this.Left - mouseStart.X;
				// Straight-line distance the window has travelled: 6 by 8 pixels gives exactly 10,
				// which is not over the limit, so the press is still a click.
				double diff = System.Math.Sqrt(x*x + y*y);
				if (diff > 10)
				{
					hasMoved = true;
				}
			}

			base.OnMouseMove (e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			if (Settings.BounceEnable)
					entity.AddInstantForce(Settings.BounceForce);
			base.OnMouseEnter (e);
		}

		#region Drag And Drop
		private void IconForm_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			string[] files =  (string[])e.Data.GetData(DataFormats.FileDrop);
			// Each file is added on its own, with a reset after each one. A shortcut adds its
			// target path, and any other extension shows one message box per file.
			foreach (string file in files)
			{
				string ext = Path.GetExtension(file);
				switch (ext)
				{
					case ".lnk":
						WinPridaraDock.ShellLink.ShellShortcut scut = new WinPridaraDock.ShellLink.ShellShortcut(file);
						StartUp.Instance.AddShortcut(scut.Path);
						StartUp.Instance.ResetEnvironment();
						break;
					case ".exe":
					case ".bat":
						StartUp.Instance.AddShortcut(file);
						StartUp.Instance.ResetEnvironment();
						break;
					default:
						MessageBox.Show("Unknown File Extension", "Unknown Extension");
						break;
				}
			}
		}

		private void IconForm_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
			{
				// Any file drop is accepted here; IconForm_DragDrop sorts out the extensions.
				e.Effect = DragDropEffects.All;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			int oldStyle = Win32.GetWindowLong(this.Handle, Win32.GWL_EXSTYLE);
			Win32.SetWindowLong(this.Handle, Win32.GWL_EXSTYLE, oldStyle | Win32.WS_EX_TOOLWINDOW);
			this.Size = exeIcon.Size;
			base.OnLoad (e);
		}

		// A window manager may widen the window and drop its top most state when it is shown
		// again; the window keeps the icon's size and stays on top.
		protected override void OnResize(EventArgs e)
		{
			if (exeIcon != null && this.Size != exeIcon.Size)
				this.Size = exeIcon.Size;
			base.OnResize (e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			if (this.Visible)
			{
				this.TopMost = false;
				this.TopMost = true;
			}
			base.OnVisibleChanged (e);
		}

		#region Painting
		protected override void OnPaint(PaintEventArgs e)
		{
			// Red is the TransparencyKey, so only the icon's own pixels are visible.
			e.Graphics.Clear(Color.Red);
			if (exeIcon != null)
				e.Graphics.DrawImageUnscaled(exeIcon, 0, 0);
		}

		#endregion

		#region Menu.
		private void removeMenuItem_Click(object sender, System.EventArgs e)
		{
			DialogResult result = MessageBox.Show(
				"Are you sure you want to remove the launcher:\n" + file, 
				"Remove Launcher",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Warning);
			if (result == DialogResult.Yes)
			{
				// The launcher entry and physics are released before Close, and the environment is
				// reset afterwards.
				this.ReleasePhysics();
				this.Close();

				StartUp.Instance.ResetEnvironment();
			}
		}

		private void ReleasePhysics()
		{
			// Removes the launcher from StartUp, then removes the entity from the model and
			// validates its connectors, then takes the two shared forces off the entity.
			StartUp.Instance.RemoveLauncher(file);
			StartUp.Instance.Model.RemoveEntity(entity);
			StartUp.Instance.Model.ValidateConnectors();
			entity.RemoveForce(Friction.GlobalFriction);
			entity.RemoveForce(Gravity.GravityForce);
		}
		#endregion

	}
}
