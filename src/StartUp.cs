/*
 * Runs the dock. Main builds a single StartUp, which registers itself as Instance and sets up the
 * tray menu, timer, physics model, dock and workspace. Init then loads the shortcut list and
 * settings, makes one icon form per shortcut, builds the physics and enters the message loop.
 * ResetEnvironment rebuilds the whole physics model from iconForms and the chosen DockModel
 * whenever the icons or the model change. Each timer tick moves the cursor anchor, copies entity
 * positions onto the icon windows, steps the model, and hides or shows the dock depending on idle
 * time. Two named mutexes guard shortcuts and iconForms.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Drawing;
using WinPridaraDock.Physics;
using WinPridaraDock.Physics.Entities;

namespace WinPridaraDock
{
	public class StartUp
	{
		TrayIconMenuManager menuManager;
		WinPridaraDock.Physics.Model model;
		System.Windows.Forms.Timer updateTimer;
		/// <summary>
		/// Scales each physics step; at 1 the step equals the timer interval.
		/// </summary>
		private float timeAdjust = 1;

		public ArrayList iconForms;

		StringCollection shortCuts;
		Queue shortCutQueue;
		int idleTime;

		/// <summary>
		/// Shared random source, seeded from the clock ticks truncated to int.
		/// </summary>
		public static Random Rand = new Random((int)System.DateTime.Now.Ticks);

		private Mutex listMutex;
		public Mutex formsMutex;

		/// <summary>
		/// Set in the constructor, so Instance stays null until Main has built StartUp.
		/// </summary>
		private static StartUp instance;

		#region Initialization
		private StartUp()
		{
			menuManager = new TrayIconMenuManager();
			
			SetupTimer();
			iconForms = new ArrayList();
			shortCuts = new StringCollection();
			shortCutQueue = new Queue();
			instance = this;
			idleTime = 0;
			model = new WinPridaraDock.Physics.Model();
			// Named mutexes are system-wide, so a second running copy of the dock would share
			// them.
			listMutex = new Mutex(false, "List Mutex");
			formsMutex = new Mutex(false, "Forms Mutex");
			// DockInfo and WorkSpace create their singletons here, before Init and
			// ResetEnvironment use them.
			DockInfo.SetupDockInfo();
			WorkSpace.SetupWorkSpace();
		}

		/// <summary>
		/// Order matters: shortcuts and the saved model must be loaded before StartForms builds
		/// the physics, and the forms must exist before the timer starts moving them.
		/// </summary>
		private bool Init()
		{
			LoadShortCuts();
			LoadSettings();
			StartForms();
			DockForm.Instance.Show();
			// Lets the message loop show the dock and icon windows before the timer starts moving
			// them.
			Application.DoEvents();
			
			updateTimer.Start();
			return true;
		}
		#endregion

		#region Main
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			StartUp dockEnviron = new StartUp();
			dockEnviron.Run();			
		}

		public void Run()
		{
			if (Init())
			{
				// Blocks until Application.Exit is called, for example from the tray Quit item.
				Application.Run();
			}
			// Also runs when Init returns false.
			Cleanup();
		}
		#endregion


		#region Startup Forms
		/// <summary>
		/// Makes and shows the icon form of the next shortcut in shortCutQueue; the main thread's
		/// message loop serves it with every other window.
		/// </summary>
		private void StartNextForm()
		{
			// StartOneForm enqueues right before calling here, so on that path the queue is never
			// empty.
			string nextFile = shortCutQueue.Dequeue() as string;
			IconForm newForm = new IconForm(nextFile);

			formsMutex.WaitOne();
			iconForms.Add(newForm);
			formsMutex.ReleaseMutex();
			
			newForm.Show();
		}

		private void StartOneForm(string shortCut)
		{
			shortCutQueue.Enqueue(shortCut);
			StartNextForm();
				}

		private void StartForms()
		{
			// Only the shortcut list is locked while forms are created; ResetEnvironment then
			// builds the physics once for the whole set.
			listMutex.WaitOne();
			foreach(string shortCut in shortCuts)
			{
				StartOneForm(shortCut);
			}
			listMutex.ReleaseMutex();

			ResetEnvironment();
		}

		public void ResetEnvironment()
		{
			// After clearing, the dock, the workspace and the icons re-add their parts in this
			// order; the pair loop below relies on the first two entities being the dock's entity
			// and the cursor anchor.
			Model.ClearEnvironment();
			DockInfo.Instance.SetupPhysics();
			WorkSpace.Instance.SetupPhysics();
			idleTime = 0;

			formsMutex.WaitOne();
			for(int i  = 0; i < iconForms.Count; i++)
			{
				IconForm curIconForm = iconForms[i] as IconForm;
				// Null or disposed forms are removed, and i-- makes the loop revisit the index
				// that the next form slid into.
				if (curIconForm == null || curIconForm.IsDisposed)
				{
					iconForms.RemoveAt(i);
					i--;
				}
				else
				{
					curIconForm.SetupPhysics();
				}
			}

			if (DockInfo.Model == DockModel.Rope || DockInfo.Model == DockModel.Donut)
			{
				// Each neighbouring pair gets one rope in each direction with length
				// IconSpacing+2; 3 icons give pairs 0-1 and 1-2, four ropes in all.
				for(int i = 1; i < iconForms.Count; i++)
				{
					IconForm cur1 = iconForms[i-1] as IconForm;
					IconForm cur2 = iconForms[i] as IconForm;
					model.AddRope(cur1.Entity, cur2.Entity, DockInfo.Instance.IconSpacing+2);
					model.AddRope(cur2.Entity, cur1.Entity, DockInfo.Instance.IconSpacing+2);
				}

				// Donut closes the chain into a ring by roping the last icon back to the first.
				if(DockInfo.Model == DockModel.Donut && iconForms.Count > 0)
				{
					IconForm first = iconForms[0] as IconForm;
					IconForm last = iconForms[iconForms.Count-1] as IconForm;
					model.AddRope(first.Entity, last.Entity, DockInfo.Instance.IconSpacing + 2);
					model.AddRope(last.Entity, first.Entity, DockInfo.Instance.IconSpacing + 2);

					// Pairs each icon with the icon across the ring, for example with 6 icons 1
					// pairs with 4 and 2 with 5, which braces the ring across its middle. With
					// fewer than four icons that icon is a neighbour, so there are no cross spacers.
					for(int i = 1; iconForms.Count > 3 && i < iconForms.Count; i++)
					{
						first = iconForms[i] as IconForm;
						last = iconForms[findPolarOpposite(first)] as IconForm;
						first.Spacer3 = Instance.Model.AddSpacer(first.Entity, last.Entity, DockInfo.Instance.IconSpacing+12);
						last.Spacer3 = Instance.Model.AddSpacer(last.Entity, first.Entity, DockInfo.Instance.IconSpacing+12);
					}
				}
			}

			// Every pair of icon entities gets a spacer each way at IconSpacing, while the dock
			// entity and cursor anchor are skipped; 4 icons give 6 pairs and 12 spacers, and
			// Spacer1 and Spacer2 keep only the last spacer assigned to each form.
			for (int i = 0; i < model.Entities.Count-1; i++)
			{
				Entity cur1 = model.Entities[i] as Entity;
				if (cur1 != DockInfo.Instance.Entity && cur1 != WorkSpace.Instance.CursorAnchor)
				{
					for (int j = i+1; j < model.Entities.Count; j++)
					{
						Entity cur2 = model.Entities[j] as Entity;
						if (cur1 != cur2 && cur2 != DockInfo.Instance.Entity && cur2 != WorkSpace.Instance.CursorAnchor)
						{
							// The -2 maps a model entity back to its form, which works only while
							// icon entities follow the two skipped entities in the same order as
							// iconForms.
							IconForm iform1 = iconForms[model.Entities.IndexOf(cur1)-2] as IconForm;
							IconForm iform2 = iconForms[model.Entities.IndexOf(cur2)-2] as IconForm;
							iform1.Spacer1 = Instance.Model.AddSpacer(cur1, cur2, DockInfo.Instance.IconSpacing);
							iform2.Spacer2 = Instance.Model.AddSpacer(cur2, cur1, DockInfo.Instance.IconSpacing);
						}
					}
				}				
			}
			
			formsMutex.ReleaseMutex();
			// Shows the dock after every rebuild, even if it was hidden.
			ShowDock();
		}

		#endregion

		#region Clean Up Code

		/// <summary>
		/// Releases the tray icon menu and the update timer.
		/// </summary>
		private void Cleanup()
		{
			menuManager.Cleanup();
			updateTimer.Dispose();
		}
		#endregion

		#region Main Update Loop

		private void updateTimer_Tick(object sender, System.EventArgs e)
		{
			bool allIconsAtRest = true;
			bool aMouseOver = false;
			int xpos, ypos;
			// The clamp keeps the anchor at least one icon radius inside the work area; with Left
			// 0, radius 24 and offset 10, a cursor at X 20 becomes max(10, 24) = 24.
			Point MousePos = Cursor.Position;
			// The offset is taken off once on each axis, then the point is clamped to the area.
			MousePos.X = (int)Math.Max(MousePos.X - DockInfo.Instance.DockOffset.X, WorkSpace.TotalArea.Left + DockInfo.Instance.IconRadius);
			MousePos.X = (int)Math.Min(MousePos.X, WorkSpace.TotalArea.Right - DockInfo.Instance.IconRadius);
			MousePos.Y = (int)Math.Max(MousePos.Y - DockInfo.Instance.DockOffset.Y, WorkSpace.TotalArea.Top + DockInfo.Instance.IconRadius);
			MousePos.Y = (int)Math.Min(MousePos.Y, WorkSpace.TotalArea.Bottom - DockInfo.Instance.IconRadius);

			WorkSpace.Instance.CursorAnchor.X = MousePos.X;
			WorkSpace.Instance.CursorAnchor.Y = MousePos.Y;
			
			formsMutex.WaitOne();
			foreach(object obj in iconForms)
			{
				IconForm iconForm = obj as IconForm;
				if (iconForm != null)
				{
					// One moving icon makes allIconsAtRest false, and one hovered icon makes
					// aMouseOver true.
					allIconsAtRest = allIconsAtRest && iconForm.IsIdle;
					aMouseOver = aMouseOver || iconForm.IsMouseOver;
					if (iconForm.Entity != null)
					{
						// Adding 0.5 before the int cast rounds positive centres to the nearest
						// pixel, and subtracting the radius turns the centre into the window's
						// top-left corner; a centre of 100.6 with radius 24 gives 101 - 24 = 77.
						ypos =  (int)(iconForm.Entity.Position.Y+0.5f)- DockInfo.Instance.IconRadius;
						xpos = (int)(iconForm.Entity.Position.X+0.5f)-DockInfo.Instance.IconRadius;
						// Windows move only when they are off by more than one pixel on either
						// axis, which skips tiny jitter moves.
						if(Math.Abs(iconForm.Top - ypos) > 1 || Math.Abs(iconForm.Left - xpos) > 1)
						{
							iconForm.Top = ypos;
							iconForm.Left = xpos;
						}
					}
				}
			}
			formsMutex.ReleaseMutex();


			// With the 10 ms interval and timeAdjust 1, the model advances 0.01 s per tick; this
			// is a fixed step, not the measured elapsed time.
			float fTimeInterval = this.updateTimer.Interval / 1000.0f;
			fTimeInterval *= timeAdjust;
			model.Step(fTimeInterval);

			if (!allIconsAtRest)
			{
				idleTime = 0;
			}
			else if(!DockForm.Instance.IsMouseOver && !aMouseOver)
			{
				// idleTime counts nominal interval milliseconds, so the dock hides after 200 ticks
				// in which nothing moves or is hovered.
				if (idleTime < 2000) // 2 second pause period before fading away
				{
					idleTime += updateTimer.Interval;
				}
				else
				{
					// idleTime is not reset here, so HideDock repeats on each tick until an icon
					// moves or the pointer hovers.
					HideDock();
				}
			}
			else
			{
				// Reached when everything is still but the pointer is over the dock or an icon.
				ShowDock();
			}
		}
		#endregion

		#region Timer Setup/Teardown
		private void SetupTimer()
		{
			this.updateTimer = new System.Windows.Forms.Timer();
			this.updateTimer.Interval = 10;
			this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
			this.updateTimer.Enabled = true;
		}

		#endregion
		#region Added Launchers
		public void ShowDock()
		{
			DockForm.Instance.StartFadeIn();
			formsMutex.WaitOne();
			foreach(object obj in iconForms)
			{
				IconForm iconForm = obj as IconForm;
				if (iconForm != null && !iconForm.IsDisposed)
				{
					iconForm.Show();
				}
			}
			formsMutex.ReleaseMutex();
		}

		public void HideDock()
		{
			// With auto-hide off nothing is hidden, and idleTime keeps its value.
			if(Settings.HideDockEnable)
			{
			formsMutex.WaitOne();
			DockForm.Instance.StartFadeAway();
			foreach(object obj in iconForms)
			{
				IconForm iconForm = obj as IconForm;
				if (iconForm != null)
				{
					iconForm.Hide();
				}
			}
			formsMutex.ReleaseMutex();
			}
		}

		private void SaveShortcutList()
		{
			try
			{
				// Overwrites the file with the launcher paths one per line and the model name as
				// the last line.
				StreamWriter myOutputStream = new StreamWriter(this.shortCutFile, false);
				listMutex.WaitOne();
				foreach(string cur in shortCuts)
				{
					myOutputStream.WriteLine(cur);
				}
				listMutex.ReleaseMutex();
				myOutputStream.WriteLine(DockInfo.Model.ToString());

				myOutputStream.Flush();
				myOutputStream.Close();
			}
			catch(IOException e)
			{
				// A write failure is only logged; the list in memory is unchanged.
				Console.WriteLine(e.Message);
			}
		}

		public void AddShortcut(string file)
		{
			shortCuts.Add(file);
			StartOneForm(file);
			SaveShortcutList();
			DockForm.Instance.UpdatePosition();
			formsMutex.WaitOne();
			foreach (object obj in iconForms)
			{
				IconForm curIconForm = obj as IconForm;
				// Only the new form lacks an entity; older forms keep theirs until the next
				// ResetEnvironment, which the tray menu calls right after.
				if (curIconForm != null && curIconForm.Entity == null)
				{
					curIconForm.SetupPhysics();
				}
			}
			formsMutex.ReleaseMutex();
		}

		#endregion

		#region Shortcut Loading
		public string shortCutFile
		{
			get
			{
				// Beside the executable, whatever the current directory is.
				string curDirectory = Path.GetDirectoryName(Application.ExecutablePath);
				return Path.Combine(curDirectory, "shortcuts.txt");
			}
		}
 
		private void LoadShortCuts()
		{
			try
			{
				StreamReader shortcutFile = new StreamReader(this.shortCutFile);
				listMutex.WaitOne();
				string readData;
				while( (readData = shortcutFile.ReadLine()) != null)
				{
					//parse the line read in
					if(File.Exists(readData))
					{
						// Only lines that name an existing file become launchers.
						shortCuts.Add(DockForm.Instance.TestLauncherPath(readData.Trim()));
					}
					else if(readData == DockModel.Balls.ToString())
					{
						// Model lines set DockInfo.Model, so the last one read wins.
						DockInfo.Model = DockModel.Balls;
					}
					else if(readData == DockModel.Rope.ToString())
					{
						DockInfo.Model = DockModel.Rope;
					}
					else if(readData == DockModel.Donut.ToString())
					{
						DockInfo.Model = DockModel.Donut;
					}
					else
					{
						Console.Error.WriteLine("Error: Object in shortcut file not recognized");
					}
				}

				// Syncs the tray checkmarks with the model just read; a failed read skips this.
				menuManager.checkModelBox(DockInfo.Model);
				listMutex.ReleaseMutex();
				shortcutFile.Close();
			}
			catch(IOException e)
			{
				// A missing file lands here, and the SaveShortcutList call below then creates it.
				Console.WriteLine(e.Message);
			}
			// Rewrites the file with the current model's line after the paths, which drops paths
			// that no longer exist and earlier model lines.
			SaveShortcutList();
		}

		#endregion

		#region Icon Form Control

		public void RandomizeAll()
		{
			DockForm.Instance.StartFadeIn();
			formsMutex.WaitOne();
			foreach(object obj in iconForms)
			{
				IconForm iconForm = obj as IconForm;
				if (iconForm != null && !iconForm.IsDisposed)
				{
					iconForm.Show();
					iconForm.Randomize();
				}
			}
			formsMutex.ReleaseMutex();
		}

		public void RemoveLauncher(string file)
		{
			listMutex.WaitOne();
			// Removes only the first matching path; iconForms is left as it is, and
			// ResetEnvironment later drops disposed forms.
			shortCuts.Remove(file);
			listMutex.ReleaseMutex();
			SaveShortcutList();
			DockForm.Instance.UpdatePosition();
		}
		#endregion

		#region Private Helpers
		/// <summary>
		/// Returns the index of the icon across the ring, for example 0 for index 3 of 5.
		/// </summary>
		int findPolarOpposite(IconForm iform) {
			int cur = iconForms.IndexOf(iform);
			return (cur + iconForms.Count / 2) % iconForms.Count;
		}
		#endregion

		#region Settings Management
		public void LoadSettings() {
			SettingsIO settingsloader = new SettingsIO();
			// The bool result is ignored, so on failure Settings keep what they held.
			settingsloader.ReadSettings();
		}

		public void WriteSettings() {
			SettingsIO settingsWriter = new SettingsIO();
			settingsWriter.WriteSettings();
		}
		#endregion

		#region Properties
		public static StartUp Instance
		{
			get
			{
				return instance;
			}
		}

		public int LauncherCount
		{
			get
			{
				return shortCuts.Count;
			}
		}

		public Model Model
		{
			get { return model; }
		}

		public int TimerIntervalMS
		{
			get
			{
				return updateTimer.Interval;
			}
		}
		#endregion
	}
}
