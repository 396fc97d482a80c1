using System;

using WinPridaraDock.Physics.Entities;
using WinPridaraDock.Physics.Forces;
using WinPridaraDock.Physics.Constraints;

namespace WinPridaraDock.Physics.Connectors
{
	/**Acts on entities as a spring. */
	public class Spring : IConnector, IConstraint
	{
		// entities that are affected by this spring
		IEntity a;
		IEntity b;

		// the rest length of this spring
		int length;

		// the spring constant of this spring
		float k;

		// the forces applied to each entity
		Force forceA;
		/// <summary>
		/// forceA and forceB are registered on the entities once and changed in place by Calculate,
		/// so entities see new values without re-adding them.
		/// </summary>
		Force forceB;

		/** Creates a new spring connecting the two given entities
		 *  with the given spring constant and rest length. */
		public Spring(IEntity a, IEntity b, int length, float K)
		{
			this.length = length;
			this.K = K;

			// The forces must exist before the EntityA and EntityB setters run, because those
			// setters register them on the entities.
			forceA = new Force(0, 0);
			forceB = new Force(0, 0);

			EntityA = a;
			EntityB = b;
		}

		/// <summary>
		/// A spring works only through its forces, so its constraint pass is empty.
		/// </summary>
		public void Constrain()
		{ }

		/** First entity acessor. */
        public IEntity EntityA
		{
			get
			{
				return a;
			}

			set
			{
				// remove from old, if any
				if (a != null)
				{ 
					// Detach the force from the old entity so it stops pulling once this end is
					// reassigned.
					a.RemoveForce(forceA);
				}

				// set new entity
				a = value;

				// connect
				if (a != null)
				{ 
					a.AddForce(forceA);
				}
			}
		}

		/** Second entity acessor. */
        public IEntity EntityB
		{
			get
			{
				return b;
			}

			set
			{
				// remove from older, if any
				if (b != null)
				{ 
					b.RemoveForce(forceB);
				}

				// connect new
				b = value;

				if (b != null)
				{ 
					b.AddForce(forceB);
				}
			}
		}

		/** Returns the spring force applied to the given entity. */
        public IForce GetForce(IEntity ent)
		{
			// Ends are matched by reference. Any other entity gets a fresh zero force.
			if (a == ent)
			{ 
				return forceA;
			}
			else if (b == ent)
			{ 
				return forceB;
			}
			else
			{ 
				return new Force(0, 0);
			}
		}

		// calculates the forces applied to each entity
		// returns true if everything went ok
		public bool Calculate()
		{
			// With an end missing, the forces keep whatever values they last had.
			if (a == null || b == null)
			{ 
				return false;
			}

			// vector pointing from A to B
			float xDist = b.Position.X - a.Position.X;
			float yDist = b.Position.Y - a.Position.Y;

			// distance between them
			float distance = (float)Math.Sqrt(xDist * xDist + yDist * yDist);

			// Formulas yields a unit vector pointing from A to B, or none when both ends are on
			// the same spot
			Vector u;
			u.X = distance == 0 ? 0 : xDist / distance;
			u.Y = distance == 0 ? 0 : yDist / distance;

			// force magnitude = k(x - xR)
			float forceMag = distance - length;

			// decompose into force vectors in the x,y directions
			forceA.X = u.X * K * forceMag;
			forceA.Y = u.Y * K * forceMag;

			// forceB applies in the opposite direction
			forceB.X = -1.0f * forceA.X;
			forceB.Y = -1.0f * forceA.Y;

			return true;
		}

		/** K acessor. */
        public float K
		{
			get
			{
				return k;
			}

			set
			{
				k = value;
			}
		}
	}
}
