using System.Drawing;
using System.Windows.Forms;
using WinPridaraDock.Physics;
using WinPridaraDock.Physics.Entities;
using WinPridaraDock.Physics.Forces;
using WinPridaraDock.Physics.Connectors;

namespace WinPridaraDock
{
	/// <summary>
	/// Effectively an extension of the DockInfo class.  Contains the working area of all launchers.
	/// </summary>
	public class WorkSpace
	{
		private static WorkSpace instance;
		private static System.Drawing.Rectangle totalArea;
		private Polygon workspacePoly;
		private AnchoredEntity cursorAnchor;
		private IConnector cursorConnector;

		public static WorkSpace Instance
		{
			get
			{
				return instance;
			}
		}

		public static System.Drawing.Rectangle TotalArea
		{
			get
			{
				return totalArea;
			}
		}

		private WorkSpace()
		{
		}

		/// <summary>
		/// Creates the instance; the icons live in the primary screen's working area, the same
		/// area the DockPositions are taken from.
		/// </summary>
		public static void SetupWorkSpace()
		{
			instance = new WorkSpace();
			totalArea = Screen.PrimaryScreen.WorkingArea;
		}

		public void SetupPhysics()
		{
			// The walls are set in by half the icon spacing on each side so that icons stay inside
			// the total area.
			workspacePoly = StartUp.Instance.Model.AddEnclosingRectangle(Settings.Elasticity, totalArea.Left + DockInfo.Instance.IconSpacing/2, totalArea.Top + DockInfo.Instance.IconSpacing/2, totalArea.Right - DockInfo.Instance.IconSpacing/2, totalArea.Bottom - DockInfo.Instance.IconSpacing/2);
			cursorAnchor = StartUp.Instance.Model.AddAnchor(Cursor.Position.X, Cursor.Position.Y);
			// Starts with no second entity; DraggingIcon attaches an icon to the cursor by setting
			// EntityB.
			cursorConnector = new Anchor(cursorAnchor, null);
			StartUp.Instance.Model.AddConnector(cursorConnector);
		}

		public Polygon Poly
		{
			get
			{
				return workspacePoly;
			}
		}

		public AnchoredEntity CursorAnchor
		{
			get
			{
				return cursorAnchor;
			}
		}

		public IEntity DraggingIcon
		{
			get
			{
				return cursorConnector.EntityB;
			}
			set
			{
				cursorConnector.EntityB = value;
			}
		}
	}
}
