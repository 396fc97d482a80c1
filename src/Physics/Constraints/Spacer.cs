using System;
using System.Drawing;

using WinPridaraDock.Physics.Entities;

namespace WinPridaraDock.Physics.Constraints
{
	/** Ensures the two entities are never closer than a given length. */
	public class Spacer : IConstraint
	{
		// entities
		IEntity a;
		IEntity b;

		// min dist between them
		int length;

		/** Creates a new spacer with the given minimum length. */
		public Spacer(IEntity a, IEntity b, int length)
		{			
			this.a = a;
			this.b = b;
			this.length = length;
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

			// Entities on the same spot have no direction between them; they are pushed apart
			// along the x axis.
			if (distance == 0)
			{
				xDist = distance = 1;
			}

			// Only acts when the entities are at or inside the minimum length. At exactly the
			// length the correction is zero.
			if (distance > length)
			{ 
				return;
			}

			/*
		    The amounts to move each entity will always equal each other's (i.e. they 
		    move symetrically). This is to ensure that equilibrium will ensue next frame.
		     
		    It can be shown that in this case s is exactly as if we were weighing the correction
		    by their inverse masses.
		    */

			// push each part either direction the required distance / 2
			float correction = (distance - length) / distance / 2;

			a.Position = new PointF(a.Position.X + xDist * correction, a.Position.Y + yDist * correction);
			b.Position = new PointF(b.Position.X - xDist * correction, b.Position.Y - yDist * correction);
		}
	}
}
