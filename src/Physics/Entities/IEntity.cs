using System.Drawing;

using WinPridaraDock.Physics.Forces;

namespace WinPridaraDock.Physics.Entities
{
	/** What the connectors, constraints, polygons and forces need of an entity. */
	public interface IEntity
	{
		PointF Position { get; set; }

		PointF PreviousPosition { get; set; }

		Vector Velocity { get; }

		float Mass { get; set; }

		void AddForce(IForce force);

		void RemoveForce(IForce force);
	}
}
