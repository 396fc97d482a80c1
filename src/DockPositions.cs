/*
 * Gives nine anchor points for the dock on the primary screen's working area: its corners, edge
 * midpoints and centre. Each point is computed again on every read, so changes to the working area
 * are picked up. Right and Bottom use the area's exclusive edge, one pixel past the last pixel
 * inside it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WinPridaraDock
{
	public class DockPositions
	{
		public static Point Top_Right
		{
			get { return new Point(Screen.PrimaryScreen.WorkingArea.Right, Screen.PrimaryScreen.WorkingArea.Top); }
		}
		public static Point Top_Center
		{
			get { return new Point(Screen.PrimaryScreen.WorkingArea.Left + Screen.PrimaryScreen.WorkingArea.Width/2, Screen.PrimaryScreen.WorkingArea.Top); }
		}
		public static Point Top_Left
		{
			get { return new Point(Screen.PrimaryScreen.WorkingArea.Left, Screen.PrimaryScreen.WorkingArea.Top); }
		}
		public static Point Center_Right
		{
			get { return new Point(Screen.PrimaryScreen.WorkingArea.Right, Screen.PrimaryScreen.WorkingArea.Top + Screen.PrimaryScreen.WorkingArea.Height/2); }
		}
		public static Point Center_Center
		{
			get { return new Point(Screen.PrimaryScreen.WorkingArea.Left + Screen.PrimaryScreen.WorkingArea.Width/2, Screen.PrimaryScreen.WorkingArea.Top + Screen.PrimaryScreen.WorkingArea.Height/2); }
		}
		public static Point Center_Left
		{
			get { return new Point(Screen.PrimaryScreen.WorkingArea.Left, Screen.PrimaryScreen.WorkingArea.Top + Screen.PrimaryScreen.WorkingArea.Height/2); }
		}
		public static Point Bottom_Right
		{
			get { return new Point(Screen.PrimaryScreen.WorkingArea.Right, Screen.PrimaryScreen.WorkingArea.Bottom); }
		}
		public static Point Bottom_Center
		{
			// Halving uses integer division: a working area at 0,0 measuring 1920 by 1040 gives
			// (960, 1040).
			get { return new Point(Screen.PrimaryScreen.WorkingArea.Left + Screen.PrimaryScreen.WorkingArea.Width/2, Screen.PrimaryScreen.WorkingArea.Bottom); }
		}
		public static Point Bottom_Left
		{
			get { return new Point(Screen.PrimaryScreen.WorkingArea.Left, Screen.PrimaryScreen.WorkingArea.Bottom); }
		}
	}
}
