using System;
using System.Drawing;

using WinPridaraDock.Physics.Entities;
using WinPridaraDock.Physics.Forces;
using WinPridaraDock.Physics.Constraints;

namespace WinPridaraDock.Physics.Connectors
{
	/**Ensures that the entities are never more than length apart. */
	public class Rope : IConnector, IConstraint
	{
		// entities to connect
		private IEntity a;
		private IEntity b;

		// max length of the rope
		private int length;

		/** Creates a new rope with the given length. */
		public Rope(IEntity a, IEntity b, int length)
		{
			this.length = length;
			EntityA = a;
			EntityB = b;
		}

		/** Acts on the relaxation step of verlet integrator. */
		public void Constrain()
		{
			if (a == null || b == null)
			{ 
				return;
			}

			float xDist = b.Position.X - a.Position.X;
			float yDist = b.Position.Y - a.Position.Y;
			float distance = (float)Math.Sqrt(xDist * xDist + yDist * yDist);

			// The rope is slack below its length. At exactly its length the correction below is
			// zero.
			if (distance < length)
			{ 
				return;
			}

			// This is the fraction of the A-to-B offset that each end moves toward the other. For
			// example, distance 130 and length 100 give (30 / 130) / 1.5 ≈ 0.154. Step runs every
			// constraint twice, so this is applied twice per step.
			float correction = (distance - length) / distance / 1.5f;

			a.Position = new PointF(a.Position.X + xDist * correction, a.Position.Y + yDist * correction);
			b.Position = new PointF(b.Position.X - xDist * correction, b.Position.Y - yDist * correction);
		}

		// entity acessors

        public IEntity EntityA
		{
			get
			{
				return a;
			}

			set
			{
				a = value;
			}
		}

        public IEntity EntityB
		{
			get
			{
				return b;
			}

			set
			{
				b = value;
			}
		}
        /// <summary>
        /// A rope acts only through Constrain and never adds a force.
        /// </summary>
        public IForce GetForce(IEntity ent)
		{
			return new Force(0, 0);
		}

		public bool Calculate()
		{
			return true;
		}
	}
}
