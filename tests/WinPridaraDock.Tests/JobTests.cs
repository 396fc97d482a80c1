/*
 * Drives the running dock through its own mouse, drag-drop, menu and settings handlers, then
 * checks the icon forms, their physics entities, the shortcut file and settings.xml. All tests
 * share one running program and its three launchers, so each test puts back what it changes: it
 * removes the launchers it added, restores text boxes and moves files back, and later tests again
 * see three icons. Work on a form goes through Program.On or Program.OnMain, and slower effects
 * are polled with Program.WaitFor.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WinPridaraDock.Physics.Connectors;
using WinPridaraDock.Physics.Forces;
using Xunit;

namespace WinPridaraDock.Tests
{
	/// <summary>One test a job of the dock, through the running program.</summary>
	public class JobTests
	{
		/// <summary>
		/// Left button, one click, at (5, 5), which is inside the icon; passed as-is to the mouse
		/// handlers.
		/// </summary>
		static readonly MouseEventArgs Left = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);

		static IconForm FormOf(string launcher)
		{
			// Matches on the form's "file" field; First throws when no icon has that launcher, so
			// the launcher must already be on the dock.
			return Program.Forms.First(f => (string)Program.Field(f, "file") == launcher);
		}

		static string RanFile(string launcher)
		{
			// The test launchers leave this file when they run, so its existence shows that a
			// launch happened.
			return Path.ChangeExtension(launcher, ".ran");
		}

		static SettingsForm SettingsWindow()
		{
			SettingsForm form = SettingsForm.Instance;
			form.UpdateSettingsForm();
			form.Show();
			return form;
		}

		/// <summary>Right-click menu "Remove Launcher", then Yes in the box it asks with.</summary>
		static void RemoveByMenu(IconForm form)
		{
			// BeginInvoke rather than a blocking call, because the handler waits in a modal
			// confirmation box and would not return until the test clicks Yes.
			form.BeginInvoke(new MethodInvoker(() => Program.Call(form, "removeMenuItem_Click", null, EventArgs.Empty)));
			Form box = null;
			Program.WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Remove Launcher")) != null);
			// A button caption may carry an ampersand for its access key, so it is stripped before
			// comparing.
			Program.On(box, () => box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Yes").PerformClick());
			// Waits for removal from the list as well as disposal, so callers can count forms
			// right after.
			Program.WaitFor(() => form.IsDisposed && !Program.Forms.Contains(form));
		}

		[Fact]
		public void StartOpensAnIconPerLauncherThatSettlesOnTheDock()
		{
			Program.OnMain(() =>
			{
				Assert.Equal(3, Program.Forms.Count);
				Assert.Equal(DockPositions.Bottom_Center, DockInfo.Instance.DockPosition);
				Assert.True(DockForm.Instance.Visible);
				// Runs the simulation long enough for the icons to come to rest before their
				// places are checked.
				Program.Step(3000);
				foreach (IconForm form in Program.Forms)
				{
					Assert.InRange(form.Entity.Position.X, DockForm.Instance.Left, DockForm.Instance.Right);
					// Y may range from the dock's top down to the bottom of the work area.
					Assert.InRange(form.Entity.Position.Y, DockForm.Instance.Top, WorkSpace.TotalArea.Bottom);
				}
			});
		}

		[Fact]
		public void ClickOnAnIconStartsItsLauncher()
		{
			IconForm form = FormOf(Program.Launchers[0]);
			// Deleting the marker first means only this click can create it.
			File.Delete(RanFile(Program.Launchers[0]));
			Program.On(form, () =>
			{
				Program.Call(form, "OnMouseDown", Left);
				Program.Call(form, "OnClick", EventArgs.Empty);
				Program.Call(form, "OnMouseUp", Left);
			});
			// The launch runs on another thread, so the marker is polled for.
			Program.WaitFor(() => File.Exists(RanFile(Program.Launchers[0])));

			// A launcher whose file was moved away starts nothing and throws nothing: OnClick runs
			// this on a thread of its own, where an exception would end the dock.
			File.Move(Program.Launchers[2], Program.Launchers[2] + ".moved");
			// Called directly on the test thread, so an exception fails this test instead of
			// ending the dock.
			Program.Call(FormOf(Program.Launchers[2]), "StartProcessThreadStart");
			// Moved back so later tests find all three launchers.
			File.Move(Program.Launchers[2] + ".moved", Program.Launchers[2]);
		}

		[Fact]
		public void DraggedIconFollowsTheCursorAndDoesNotLaunch()
		{
			IconForm form = FormOf(Program.Launchers[1]);
			File.Delete(RanFile(Program.Launchers[1]));
			float mass = form.Entity.Mass;
			Point start = Point.Empty;
			// With the cursor at (300, 300), the dragged icon's centre should move to that point.
			Program.OnMain(() => Cursor.Position = new Point(300, 300));
			Program.On(form, () =>
			{
				start = form.Location;
				Program.Call(form, "OnMouseDown", Left);
			});
			Assert.Same(form.Entity, WorkSpace.Instance.DraggingIcon);
			// While it is dragged, the entity's mass is ten times its usual mass.
			Assert.Equal(mass * 10, form.Entity.Mass);
			// Location is the top-left corner, so adding IconRadius gives the centre; 2 pixels
			// allow for rounding.
			Program.WaitFor(() => Math.Abs(form.Left + DockInfo.Instance.IconRadius - 300) <= 2 && Math.Abs(form.Top + DockInfo.Instance.IconRadius - 300) <= 2);
			Program.On(form, () =>
			{
				Program.Call(form, "OnMouseMove", Left);
				// A click that follows a move must not launch.
				Program.Call(form, "OnClick", EventArgs.Empty);
				Program.Call(form, "OnMouseUp", Left);
			});
			Assert.Null(WorkSpace.Instance.DraggingIcon);
			Assert.Equal(mass, form.Entity.Mass);
			// Gives a wrongly started launch thread time to leave its marker.
			Thread.Sleep(500);
			Assert.False(File.Exists(RanFile(Program.Launchers[1])));
		}

		[Fact]
		public void CursorEnteringAnIconBouncesIt()
		{
			Program.OnMain(() =>
			{
				IconForm form = Program.Forms[2];
				float before = form.Entity.Velocity.Y;
				Program.Call(form, "OnMouseEnter", EventArgs.Empty);
				Program.Step(1);
				// Screen Y grows downward, so a kick upward makes Y velocity fall by more than 0.5
				// after one step.
				Assert.True(form.Entity.Velocity.Y < before - 0.5f);
			});
		}

		[Fact]
		public void IdleDockHidesAndTheCursorOverItBringsItBack()
		{
			// The top-left corner of the work area is far from the bottom-centre dock.
			Program.OnMain(() => Cursor.Position = new Point(WorkSpace.TotalArea.Left, WorkSpace.TotalArea.Top));
			Program.WaitFor(() => Program.Forms.TrueForAll(f => !f.Visible)
				&& (float)Program.Field(DockForm.Instance, "shiftY") >= DockForm.Instance.Height);
			Program.OnMain(() => Cursor.Position = new Point(DockForm.Instance.Left + 10, DockForm.Instance.Bottom - 10));
			Program.WaitFor(() => Program.Forms.TrueForAll(f => f.Visible)
				&& (float)Program.Field(DockForm.Instance, "shiftY") == DockForm.Instance.Height / 2);
		}

		[Fact]
		public void DroppedFilesAreAddedAndSaved()
		{
			string added = Program.MakeLauncher("dropped");
			string link = Program.MakeLink("dropped.lnk", added);
			// A link whose target is gone still gets an icon.
			string gone = Path.Combine(Program.Dir, "gone.bat");
			// A link to a launcher, a link whose target is missing, and a text file, which adds no
			// icon.
			DataObject data = new DataObject(DataFormats.FileDrop, new string[] { link, Program.MakeLink("gone.lnk", gone), Path.Combine(Program.Dir, "notes.txt") });
			Program.OnMain(() => Program.Call(DockForm.Instance, "DockForm_DragDrop", DockForm.Instance,
				new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.All)));
			string onIcon = Program.MakeLauncher("droppedOnIcon");
			IconForm icon = Program.Forms[0];
			Program.On(icon, () => Program.Call(icon, "OnDragDrop",
				new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { onIcon }), 0, 0, 0, DragDropEffects.All, DragDropEffects.All)));
			// 3 at start plus the dropped link, the missing target and the icon drop gives 6.
			Assert.Equal(6, Program.Forms.Count);
			// Spacers keep the icon dropped on an icon apart from the others.
			Program.OnMain(() => Program.Step(3000));
			IconForm dropped = FormOf(onIcon);
			// Spacing may fall one pixel short of IconSpacing.
			Assert.All(Program.Forms.Where(f => f != dropped), f => Assert.True(f.Entity.Distance(dropped.Entity.Position) >= DockInfo.Instance.IconSpacing - 1));
			foreach (string launcher in new string[] { added, onIcon, gone })
			{
				IconForm form = FormOf(launcher);
				Assert.Contains(launcher, File.ReadAllLines(Program.ShortcutFile));
				Assert.Contains(form.Entity, StartUp.Instance.Model.Entities.Cast<object>());
				// Removing each added launcher brings the dock back to three icons for later
				// tests.
				RemoveByMenu(form);
			}
		}

		[Fact]
		public void RemovedLauncherLeavesTheDockAndTheList()
		{
			string added = Program.MakeLauncher("removed");
			Program.OnMain(() => StartUp.Instance.AddShortcut(added));
			IconForm form = FormOf(added);
			RemoveByMenu(form);
			Assert.Equal(3, Program.Forms.Count);
			Assert.DoesNotContain(added, File.ReadAllLines(Program.ShortcutFile));
			Assert.DoesNotContain(form.Entity, StartUp.Instance.Model.Entities.Cast<object>());
			// With three icons again, the model holds five entities.
			Assert.Equal(5, StartUp.Instance.Model.Entities.Count);
		}

		[Fact]
		public void ModelIsSetSavedAndRestored()
		{
			object menu = Program.Field(StartUp.Instance, "menuManager");
			StringCollection shortCuts = (StringCollection)Program.Field(StartUp.Instance, "shortCuts");
			string[] launchers = shortCuts.Cast<string>().ToArray();
			Program.OnMain(() =>
			{
				Program.Call(menu, "donutMenuItem_Click", null, EventArgs.Empty);
				Assert.Equal(DockModel.Donut, DockInfo.Model);
				Assert.True(((MenuItem)Program.Field(menu, "donutMenuItem")).Checked);
				// The model's name is written as the last line of the shortcut file.
				Assert.Equal("Donut", File.ReadAllLines(Program.ShortcutFile).Last());
				// The ring comes to rest.
				Program.Step(3000);
				// At rest means the sum of the absolute velocity components is under 0.1.
				Assert.True(Program.Forms.TrueForAll(f => Math.Abs(f.Entity.Velocity.X) + Math.Abs(f.Entity.Velocity.Y) < 0.1f));

				// The next starts read the model back, though each rewrites the file.
				for (int start = 0; start < 2; start++)
				{
					// Rope and an empty list are set first, so only reading the file can bring
					// Donut and the launchers back.
					DockInfo.Model = DockModel.Rope;
					shortCuts.Clear();
					Program.Call(StartUp.Instance, "LoadShortCuts");
					Assert.Equal(DockModel.Donut, DockInfo.Model);
				}
				// The launchers come back in their saved order.
				Assert.Equal(launchers, shortCuts.Cast<string>().ToArray());

				// A donut of no icons.
				ArrayList forms = StartUp.Instance.iconForms;
				// An empty list makes the reset build a donut with no icons; the real list is then
				// put back for later tests.
				StartUp.Instance.iconForms = new ArrayList();
				StartUp.Instance.ResetEnvironment();
				StartUp.Instance.iconForms = forms;
				// Returns to Rope, the model the other tests expect.
				Program.Call(menu, "ropeMenuItem_Click", null, EventArgs.Empty);
				Assert.Equal(DockModel.Rope, DockInfo.Model);
			});
		}

		[Fact]
		public void SettingsTakeEffectAreSavedAndRefuseBadText()
		{
			Program.OnMain(() =>
			{
				TextBox k = (TextBox)Program.Field(SettingsWindow(), "kText");
				float old = Settings.SpringK;
				// Setting Text runs the handler, which sets SpringK, updates every Spring and
				// writes settings.xml.
				k.Text = "1.5";
				Assert.Equal(1.5f, Settings.SpringK);
				Assert.All(StartUp.Instance.Model.Connectors.OfType<Spring>(), s => Assert.Equal(1.5f, s.K));
				Assert.Contains("Val=\"1.5\"", File.ReadAllText(Path.Combine(Program.Dir, "settings.xml")));
				// Text that does not parse turns the box red and keeps the last good value.
				k.Text = "x";
				Assert.Equal(Color.Red, k.BackColor);
				Assert.Equal(1.5f, Settings.SpringK);
				k.Text = old.ToString();
			});
		}

		[Fact]
		public void DockPositionMovesTheDockAndTurnsTheForces()
		{
			Program.OnMain(() =>
			{
				SettingsForm form = SettingsWindow();
				// The handler reads the new position from the button passed as sender.
				Program.Call(form, "AnyDockPositionButton_Click", Program.Field(form, "DockTL"), EventArgs.Empty);
				Assert.Equal(DockPositions.Top_Left, DockInfo.Instance.GravityPoint);
				Assert.Equal(new PointF(DockPositions.Top_Left.X, DockPositions.Top_Left.Y), ((Physics.Entities.Entity)DockInfo.Instance.Entity).Position);
				Assert.Equal(WorkSpace.TotalArea.Location, DockForm.Instance.Location);
				Assert.True(Settings.BounceForce.X > 0 && Settings.BounceForce.Y > 0);
				Assert.True(Settings.JumpForce.X > 0 && Settings.JumpForce.Y > 0);
				// At top left, gravity points up and left toward the corner, while bounce and jump
				// point away from it.
				Assert.True(Gravity.GravityForce.X < 0 && Gravity.GravityForce.Y < 0);

				Program.Call(form, "AnyDockPositionButton_Click", Program.Field(form, "DockBC"), EventArgs.Empty);
				Assert.Equal(WorkSpace.TotalArea.Bottom, DockForm.Instance.Bottom);
				Assert.True(Settings.BounceForce.X == 0 && Settings.BounceForce.Y < 0);
				Assert.True(Gravity.GravityForce.X == 0 && Gravity.GravityForce.Y > 0);
			});
		}

		[Fact]
		public void SavedSettingsAreReadBack()
		{
			Program.OnMain(() =>
			{
				TextBox gravity = (TextBox)Program.Field(SettingsWindow(), "gravityText");
				string old = gravity.Text;
				gravity.Text = "250";
				// 250 is saved through the box, then 100 is set only in memory, so only
				// LoadSettings can bring 250 back.
				Settings.GravityMagnitude = 100;
				StartUp.Instance.LoadSettings();
				Assert.Equal(250f, Settings.GravityMagnitude);
				// A malformed file changes nothing past its fault.
				foreach (string text in new string[] { "<Settings><Physics_Elements><Gravity Val=\"x\" />", "<Settings><General>" })
				{
					File.WriteAllText(Path.Combine(Program.Dir, "settings.xml"), text);
					StartUp.Instance.LoadSettings();
					Assert.Equal(250f, Settings.GravityMagnitude);
				}
				// Restores the box and the saved value for later tests.
				gravity.Text = old;
			});
		}

		[Fact]
		public void DoubleClickOnTheTrayIconThrowsTheIcons()
		{
			Program.OnMain(() =>
			{
				PointF[] before = Program.Forms.Select(f => f.Entity.Position).ToArray();
				Program.Call(Program.Field(StartUp.Instance, "menuManager"), "notifyIcon_DoubleClick", null, EventArgs.Empty);
				PointF[] after = Program.Forms.Select(f => f.Entity.Position).ToArray();
				Assert.NotEqual(before, after);
				// The icons move, but every new position stays inside the work area.
				Assert.All(after, p => Assert.True(WorkSpace.TotalArea.Contains(Point.Round(p))));
			});
		}
	}

	/// <summary>The Quit job; it ends the dock, so it runs last.</summary>
	public class QuitTests
	{
		[Fact]
		public void QuitInTheTrayMenuEndsTheProgram()
		{
			Program.OnMain(() => Program.Call(Program.Field(StartUp.Instance, "menuManager"), "exitMenuItem_Click", null, EventArgs.Empty));
			// The exit handler ends the program's main thread; Join waits up to 30 seconds.
			Assert.True(Program.Main.Join(30000));
		}
	}
}
