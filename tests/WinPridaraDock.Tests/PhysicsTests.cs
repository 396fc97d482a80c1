using System.Drawing;
using WinPridaraDock.Physics;
using WinPridaraDock.Physics.Entities;
using WinPridaraDock.Physics.Forces;
using Xunit;

namespace WinPridaraDock.Tests
{
	/// <summary>The rules the icons' motion rests on, each in a model of its own.</summary>
	public class PhysicsTests
	{
		readonly Model model = new Model();

		public PhysicsTests()
		{
			// Polygons compare entities with the running dock's own.
			Program.OnMain(() => { });
		}

		void Step(int count)
		{
			for (int i = 0; i < count; i++)
			{
				model.Step(0.01f);
			}
		}

		[Fact]
		public void SpringPullsAnEntityTowardItsAnchor()
		{
			AnchoredEntity anchor = model.AddAnchor(0, 0);
			Entity entity = model.AddEntity(100, 0, 12f, null);
			model.AddSpring(entity, anchor, 0, 0.8f);
			// A spring whose ends are on the same spot gives no force.
			Entity onAnchor = model.AddEntity(0, 0, 12f, null);
			model.AddSpring(onAnchor, anchor, 0, 0.8f);
			Step(100);
			Assert.InRange(entity.Position.X, 0f, 90f);
			Assert.Equal(new PointF(0, 0), anchor.Position);
			Assert.Equal(new PointF(0, 0), onAnchor.Position);
		}

		[Fact]
		public void RopeAndSpacerHoldTheirLengths()
		{
			Entity a = model.AddEntity(0, 0, 12f, null);
			Entity b = model.AddEntity(200, 0, 12f, null);
			Entity c = model.AddEntity(205, 0, 12f, null);
			model.AddRope(b, a, 100);
			model.AddSpacer(b, c, 40);
			Entity d = model.AddEntity(500, 0, 12f, null);
			Entity e = model.AddEntity(500, 0, 12f, null);
			model.AddSpacer(d, e, 40);
			// Both ends of a rope and of a spacer move.
			Step(1);
			Assert.True(a.Position.X > 0 && d.Distance(e.Position) >= 39f);
			Step(49);
			Assert.InRange(a.Distance(b.Position), 0f, 101f);
			Assert.True(b.Distance(c.Position) >= 39f);
		}

		[Fact]
		public void EnclosingRectangleKeepsAnEntityInside()
		{
			model.AddEnclosingRectangle(0.9f, 0, 0, 100, 100);
			Entity entity = model.AddEntity(150, 50, 12f, null);
			Step(1);
			Assert.InRange(entity.Position.X, 0f, 100f);
			Assert.InRange(entity.Position.Y, 0f, 100f);
		}

		[Fact]
		public void FrictionSlowsAnEntity()
		{
			Entity entity = model.AddEntity(0, 0, 12f, null);
			entity.Position = new PointF(2, 0);
			entity.AddForce(new Friction(100));
			Step(100);
			Assert.InRange(entity.Velocity.X, 0f, 1f);
		}
	}
}
