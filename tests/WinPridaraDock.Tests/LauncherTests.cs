/*
 * TestLauncherPath follows a link to its target, returns a launcher path unchanged, and returns
 * null for a file it will not launch.
 */
using System.IO;
using Xunit;

namespace WinPridaraDock.Tests
{
	public class LauncherTests
	{
		[Fact]
		public void LinkIsFollowedToItsTargetAndOtherFilesAreRefused()
		{
			string link = Program.MakeLink("link.lnk", Program.Launchers[1]);
			Assert.Equal(Program.Launchers[1], DockForm.Instance.TestLauncherPath(link));
			Assert.Equal(Program.Launchers[0], DockForm.Instance.TestLauncherPath(Program.Launchers[0]));
			Assert.Null(DockForm.Instance.TestLauncherPath(Path.Combine(Program.Dir, "notes.txt")));
		}
	}
}
