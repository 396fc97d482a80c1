/*
 * Puts the dock's icon in the notification area with a right-click menu and routes its commands to
 * StartUp.Instance. Quit ends the message loop, Add Launcher picks a file and rebuilds the
 * physics, Settings opens the settings form, and double-clicking the icon scatters the icons. The
 * three Set Model items act as radio buttons: clicking an unchecked one checks it alone, sets
 * DockInfo.Model, appends the model name to the shortcut file and rebuilds the physics. StartUp
 * builds this class before loading shortcuts and later calls checkModelBox so the checks match the
 * saved model.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Drawing;

namespace WinPridaraDock
{
	public class TrayIconMenuManager
	{
		private NotifyIcon notifyIcon;
		private ContextMenu notifyMenu;
		private MenuItem exitMenuItem;
		private MenuItem addMenuItem;
		private MenuItem versionMenuItem;
		private MenuItem splitterMenuItem;
		private MenuItem setModelMenuItem;
		private MenuItem ropeMenuItem;
		private MenuItem ballsMenuItem;
		private MenuItem donutMenuItem;
		private MenuItem editSettingsMenuItem;

		public TrayIconMenuManager()
		{
			CreateTrayIcon();
		}

		private void CreateTrayIcon()
		{
			notifyIcon = new NotifyIcon();
			notifyMenu = new ContextMenu();
			exitMenuItem = new MenuItem();
			addMenuItem = new MenuItem();
			versionMenuItem = new MenuItem();
			splitterMenuItem = new MenuItem();
			editSettingsMenuItem = new MenuItem();
			setModelMenuItem = new MenuItem();
			ropeMenuItem = new MenuItem();
			ballsMenuItem = new MenuItem();
			donutMenuItem = new MenuItem();
			
			notifyIcon.DoubleClick += new EventHandler(notifyIcon_DoubleClick);
			notifyIcon.ContextMenu = this.notifyMenu;
			// Reads the icon from an embedded resource, so this name must match the manifest
			// resource name in the assembly.
			notifyIcon.Icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("WinPridaraDock.App.ico"));
			notifyIcon.Text = "WinPridaraDock";
			// The icon appears as soon as Visible is set, before the message loop starts.
			notifyIcon.Visible = true;

			// Initialize exitMenuItem
			exitMenuItem.Index = 10;
			exitMenuItem.Text = "Quit";
			exitMenuItem.Click += new EventHandler(this.exitMenuItem_Click);
			// Initialize editSettingsMenuItem
			editSettingsMenuItem.Index = 10;
			editSettingsMenuItem.Text = "Settings";
			editSettingsMenuItem.Click += new EventHandler(this.editSettingsMenuItem_Click);
			// initialize version;
			versionMenuItem.Index = 9;
			// Disabled, so it shows as grey label text and cannot be clicked.
			versionMenuItem.Enabled = false;
			AssemblyName name = Assembly.GetExecutingAssembly().GetName();
			// Version.ToString(4) gives all four parts: major.minor.build.revision.
			versionMenuItem.Text = "WinPridaraDock v " + name.Version.ToString(4);
			// initialize splitter menu item
			splitterMenuItem.Index = 8;
			// A MenuItem whose text is a single dash is drawn as a separator line.
			splitterMenuItem.Text = "-";
			// Initialize addMenuItem
			addMenuItem.Index = 1;
			addMenuItem.Text = "Add Launcher";
			addMenuItem.Click += new EventHandler(this.addMenuItem_Click);

			//Initalize set model menu item
			setModelMenuItem.Index = 7;
			setModelMenuItem.Text = "Set Model";
			//Initalize rope menu item
			ropeMenuItem.Index = 1;
			ropeMenuItem.Text = "Rope";
			ropeMenuItem.Click +=new EventHandler(this.ropeMenuItem_Click);
			// Initalize balls menu item
			ballsMenuItem.Index = 2;
			ballsMenuItem.Text = "Balls";
			ballsMenuItem.Click+=new EventHandler(this.ballsMenuItem_Click);
			// Initialize Donut Menu Item
			donutMenuItem.Index = 3;
			donutMenuItem.Text = "Donut";
			donutMenuItem.Click +=new EventHandler(this.donutMenuItem_Click);
			// Add rope, balls and donut to model menu item
			setModelMenuItem.MenuItems.AddRange(new MenuItem[] {ropeMenuItem, ballsMenuItem, donutMenuItem});

			// Add version, splitter, model, settings, add and exit to menu;
			notifyMenu.MenuItems.AddRange(new MenuItem[] {versionMenuItem, splitterMenuItem, setModelMenuItem, editSettingsMenuItem, addMenuItem, exitMenuItem});
		}

		// Exit the application
		private void exitMenuItem_Click(object sender, EventArgs e)
		{
			// Ends Application.Run in StartUp.Run, which then calls its Cleanup.
			Application.Exit();
		}

		private void notifyIcon_DoubleClick(object sender, EventArgs e)
		{
			StartUp.Instance.RandomizeAll();
		}

		private void addMenuItem_Click(object sender, EventArgs e)
		{
			OpenFileDialog findLauncher = new OpenFileDialog();
			// Each filter pair is label|pattern, and the first pair, executables, is the default.
			findLauncher.Filter = "Executables (*.exe)|*.exe|Batch Files (*.bat)|*.bat|All Files (*.*)|*.*";
			findLauncher.Title = "Choose Launcher Target";
			if (findLauncher.ShowDialog() == DialogResult.OK)
			{
				// AddShortcut makes the form and saves the list; ResetEnvironment then ties all
				// icons together again, including the new one.
				StartUp.Instance.AddShortcut(findLauncher.FileName);
				StartUp.Instance.ResetEnvironment();
			}
		}

		private void ropeMenuItem_Click(object sender, EventArgs e)
		{
			// Clicking the model that is already checked does nothing, so no rebuild happens.
			if(!ropeMenuItem.Checked)
			{
				ballsMenuItem.Checked = false;
				ropeMenuItem.Checked = true;
				donutMenuItem.Checked = false;
				DockInfo.Model = DockModel.Rope;
				// Appending leaves earlier model lines in the file; on the next start the last
				// line read wins.
				setLoadingModel(DockInfo.Model);
				StartUp.Instance.ResetEnvironment();
			}
		}

		private void ballsMenuItem_Click(object sender, EventArgs e)
		{
			if(!ballsMenuItem.Checked)
			{
				ballsMenuItem.Checked = true;
				ropeMenuItem.Checked = false;
				donutMenuItem.Checked = false;
				DockInfo.Model = DockModel.Balls;
				setLoadingModel(DockInfo.Model);
				StartUp.Instance.ResetEnvironment();
			}
		}
		private void donutMenuItem_Click(object sender, EventArgs e)
		{
			if (!donutMenuItem.Checked)
			{
				donutMenuItem.Checked = true;
				ballsMenuItem.Checked = false;
				ropeMenuItem.Checked = false;
				DockInfo.Model = DockModel.Donut;
				setLoadingModel(DockInfo.Model);
				StartUp.Instance.ResetEnvironment();
			}
		}

		private void editSettingsMenuItem_Click(object sender, EventArgs e) {
			// Refreshes the form's fields from Settings before showing it.
			SettingsForm.Instance.UpdateSettingsForm();
			SettingsForm.Instance.Show();
		}
		//Clean-up code for the tray icon menu
		public void Cleanup()
		{
			exitMenuItem.Dispose();
			notifyMenu.Dispose();
			// Disposing the NotifyIcon takes the icon out of the notification area.
			notifyIcon.Dispose();
		}

		//Add model specifier to shortcuts.txt
		public void setLoadingModel(DockModel model)
		{
			try
			{
				// Appends the model name; LoadShortCuts takes the last model line it reads, and
				// rewriting the list keeps only the current model's line.
				StreamWriter myOutputStream = new StreamWriter(StartUp.Instance.shortCutFile, true); //append mode
				myOutputStream.WriteLine(model.ToString());

				myOutputStream.Flush();
				myOutputStream.Close();
			}
			catch(IOException e)
			{
				Console.WriteLine(e.Message);
			}
		}
		
		public void checkModelBox(DockModel model)
		{
			// Any value other than Balls or Donut checks Rope.
			if(model == DockModel.Balls)
			{
				ballsMenuItem.Checked = true;
				ropeMenuItem.Checked = false;
				donutMenuItem.Checked = false;
			}
			else if(model == DockModel.Donut)
			{
				donutMenuItem.Checked = true;
				ballsMenuItem.Checked = false;
				ropeMenuItem.Checked = false;
			}
			else
			{
				donutMenuItem.Checked = false;
				ropeMenuItem.Checked = true;
				ballsMenuItem.Checked = false;
			}
		}
	}
}
