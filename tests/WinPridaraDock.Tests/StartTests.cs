using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace WinPridaraDock.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartOpensAnIconPerLauncherThatSettlesOnTheDock()
		{
			Program.OnMain(() =>
			{
				Assert.Equal(3, Program.Forms.Count);
				Assert.Equal(DockPositions.Bottom_Center, DockInfo.Instance.DockPosition);
				Assert.True(DockForm.Instance.Visible);
				Assert.Equal(WorkSpace.TotalArea.Bottom, DockForm.Instance.Bottom);
				Program.Step(3000);
				foreach (IconForm form in Program.Forms)
				{
					Assert.InRange(form.Entity.Position.X, DockForm.Instance.Left, DockForm.Instance.Right);
					Assert.InRange(form.Entity.Position.Y, DockForm.Instance.Top, WorkSpace.TotalArea.Bottom);
				}
			});
		}
	}
}
