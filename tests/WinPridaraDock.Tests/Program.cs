using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("WinPridaraDock.Tests.QuitLast", "WinPridaraDock.Tests")]

namespace WinPridaraDock.Tests
{
	/// <summary>
	/// Starts the dock once, as StartUp.Main does, with three launchers and the Rope model, and
	/// lets the tests run code on the main thread, which owns its forms.
	/// </summary>
	public static class Program
	{
		public static readonly string Dir = Path.Combine(Path.GetTempPath(), "dock-tests-" + Guid.NewGuid().ToString("N"));
		public static readonly string[] Launchers = new string[3];
		public static readonly Thread Main = new Thread(() => typeof(StartUp).GetMethod("Main", Any).Invoke(null, null));
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		[System.Runtime.InteropServices.DllImport("libX11")]
		static extern IntPtr XOpenDisplay(IntPtr name);

		static Program()
		{
			Directory.CreateDirectory(Dir);
			for (int i = 0; i < Launchers.Length; i++)
			{
				Launchers[i] = MakeLauncher("launcher" + i);
			}
			File.WriteAllLines(ShortcutFile, new string[] { Launchers[0], Launchers[1], Launchers[2], "Rope" });
			Environment.CurrentDirectory = Dir;
			// Under xvfb-run the test host is the display's only client. The dock's first use of
			// System.Drawing opens the display and closes it again, and an X server left with no
			// client resets, dropping the connection that Windows Forms opens a moment later.
			// Staying connected for the whole run keeps it from resetting, as a desktop's own
			// clients do.
			XOpenDisplay(IntPtr.Zero);
			Main.IsBackground = true;
			Main.Start();
			WaitFor(() => StartUp.Instance != null && StartUp.Instance.Model.Entities.Count == 5
				&& DockForm.Instance.IsHandleCreated);
		}

		public static string ShortcutFile
		{
			get { return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "shortcuts.txt"); }
		}

		/// <summary>A launcher that writes NAME.ran beside it when it runs.</summary>
		public static string MakeLauncher(string name)
		{
			string file = Path.Combine(Dir, name + ".bat");
			File.WriteAllText(file, "#!/bin/sh\ntouch '" + Path.Combine(Dir, name + ".ran") + "'\n");
			System.Diagnostics.Process.Start("chmod", "+x '" + file + "'").WaitForExit();
			return file;
		}

		/// <summary>
		/// A shell link to target as the Shell Link format lays it out: the header with the
		/// HasLinkTargetIDList and HasLinkInfo flags, an ID list, then LinkInfo with the local base
		/// path and an empty common path suffix.
		/// </summary>
		public static string MakeLink(string name, string target)
		{
			string file = Path.Combine(Dir, name);
			using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
			{
				writer.Write(0x4C);
				writer.Write(new byte[16]);
				writer.Write(0x3);
				writer.Write(new byte[52]);
				writer.Write((ushort)4);
				writer.Write(new byte[4]);
				byte[] path = System.Text.Encoding.UTF8.GetBytes(target + "\0");
				writer.Write(0x1C + path.Length + 1);
				writer.Write(0x1C);
				writer.Write(0x1);
				writer.Write(0);
				writer.Write(0x1C);
				writer.Write(0);
				writer.Write(0x1C + path.Length);
				writer.Write(path);
				writer.Write((byte)0);
			}
			return file;
		}

		public static System.Collections.Generic.List<IconForm> Forms
		{
			get
			{
				System.Collections.Generic.List<IconForm> forms = new System.Collections.Generic.List<IconForm>();
				StartUp.Instance.formsMutex.WaitOne();
				foreach (IconForm form in StartUp.Instance.iconForms)
				{
					forms.Add(form);
				}
				StartUp.Instance.formsMutex.ReleaseMutex();
				return forms;
			}
		}

		/// <summary>Runs the action on the thread that owns the control, as its events are.</summary>
		public static void On(Control control, Action action)
		{
			control.Invoke(new MethodInvoker(action));
		}

		/// <summary>Runs the action on the program's main thread.</summary>
		public static void OnMain(Action action)
		{
			On(DockForm.Instance, action);
		}

		public static object Call(object target, string name, params object[] args)
		{
			return target.GetType().GetMethod(name, Any).Invoke(target, args);
		}

		public static object Field(object target, string name)
		{
			return target.GetType().GetField(name, Any).GetValue(target);
		}

		public static void WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!condition())
			{
				if (DateTime.Now > end)
					throw new TimeoutException();
				Thread.Sleep(20);
			}
		}

		/// <summary>Steps the program's model as its timer does.</summary>
		public static void Step(int count)
		{
			for (int i = 0; i < count; i++)
			{
				StartUp.Instance.Model.Step(0.01f);
			}
		}
	}

	/// <summary>Runs the Quit test's collection after all others, as it ends the dock.</summary>
	public class QuitLast : ITestCollectionOrderer
	{
		public System.Collections.Generic.IEnumerable<Xunit.Abstractions.ITestCollection> OrderTestCollections(System.Collections.Generic.IEnumerable<Xunit.Abstractions.ITestCollection> collections)
		{
			return System.Linq.Enumerable.OrderBy(collections, c => c.DisplayName.EndsWith(".QuitTests"));
		}
	}
}
