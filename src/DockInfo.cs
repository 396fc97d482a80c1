using System.Drawing;
using WinPridaraDock.Physics.Constraints;
using WinPridaraDock.Physics.Connectors;
using WinPridaraDock.Physics.Entities;
using WinPridaraDock.Physics;
using WinPridaraDock.Physics.Forces;
using System.Windows.Forms;
using System.Xml.XPath;


namespace WinPridaraDock
{
	public class DockInfo
	{
		private static DockInfo instance;
		public static DockInfo Instance { get { return instance; } }
		public static void SetupDockInfo()
		{
			DockInfo.instance = new DockInfo();
			// The icon bitmap is 32x32 and the timer places a window at its entity less the
			// radius; spacers keep icon centres a spacing apart, so it is a little over a width.
			instance.iconRadius = 16;
			instance.iconSpacing = 40;
			instance.DockPosition = DockPositions.Bottom_Center;
		}
		private int iconSpacing;
		private int iconRadius;
		private Point gravityPoint;
		private IEntity entity;
		private AnchoredEntity dockAnchor;
		public WinPridaraDock.Physics.Vector DockOffset; 
		private Point position;


		public static DockModel Model;
		public void SetupPhysics()
		{
			// The dock anchor is created at the gravity point. Every icon's spring attaches to
			// this entity, so it must exist before any IconForm.SetupPhysics call.
			this.entity = this.dockAnchor = StartUp.Instance.Model.AddAnchor(this.gravityPoint.X, this.gravityPoint.Y);
		}

		public System.Drawing.Point DockPosition
		{
			get { return position; }
			// The dock anchor, which every icon's spring pulls to, is put at the gravity point.
			set { position = gravityPoint = value; }
		}

		public IEntity Entity
		{
			get { return entity; }
		}


		public int dockWidth
		{
			get
			{
				// When fixed to the top or bottom of the screen, expand the dock width around the input point.
				if (this.position.Y <= WorkSpace.TotalArea.Top || (this.position.Y + iconSpacing*3/2) >= WorkSpace.TotalArea.Bottom)
				{
					return (StartUp.Instance.LauncherCount + 2) * iconSpacing;
				}
				else
				{
					return iconSpacing * 3/2;
				}
			}
		}
		public int dockHeight
		{
			get
			{
				// See above
				if (this.position.X <= WorkSpace.TotalArea.Left || (this.position.X + iconSpacing*3/2) >= WorkSpace.TotalArea.Right)
				{
					return (StartUp.Instance.LauncherCount + 2) * iconSpacing;
				}
				else
				{
					return iconSpacing * 3/2;
				}
			}
		}

		public int dockLeft
		{
			get
			{
				// Against the left edge the dock extends to the right of the position. Against the
				// right edge it extends to the left. Anywhere else it is centred on the position.
				if (position.X <= WorkSpace.TotalArea.Left)
				{
					return position.X;
				}
				else if (position.X + dockWidth >= WorkSpace.TotalArea.Right)
				{
					return position.X - dockWidth;
				}
				else
				{
					return position.X - dockWidth/2;
				}
			}
		}
		public int dockTop
		{
			get
			{
				// Same rule as dockLeft on the vertical axis. dockHeight is evaluated for each
				// comparison, so the launcher count is read several times.
				if (position.Y <= WorkSpace.TotalArea.Top)
				{
					return position.Y;
				}
				else if (position.Y + dockHeight >= WorkSpace.TotalArea.Bottom)
				{
					return position.Y - dockHeight;
				}
				else
				{
					return position.Y - dockHeight/2;
				}
			}
		}

		public System.Drawing.Point GravityPoint
		{
			get { return gravityPoint; }
		}
		public int IconSpacing
		{
			get { return iconSpacing; }
		}
		public int IconRadius
		{
			get { return iconRadius; }
		}

	}
}
