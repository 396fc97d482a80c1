using System;
using WinPridaraDock.Physics.Entities;

namespace WinPridaraDock.Physics.Forces
{
	/** Simulates friction force. */
	public class Friction : IForce
	{  
		// static global friction
		private static Friction globalFriction;

		// friction amount
		private float friction;

		/** Global friction property. */
		public static Friction GlobalFriction
		{
			get
			{
				return globalFriction;
			}
		}

		static Friction()
		{
			// One shared instance, so changing GlobalFriction.Amount affects every entity holding
			// it.
			globalFriction = new Friction(100);
		}

		/** Creates a new friction force with the given amount. */
		public Friction(float friction)
		{
			this.friction = friction;
		}

		/** Calculates friction force for the given entity. */
		public Vector Calculate(IEntity ent)
		{ 
			// Opposes the per-step velocity. For example, amount 100 and velocity (2, 0) give
			// (-200, 0).
			return new Vector(-1 * ent.Velocity.X * friction, 
				-1 * ent.Velocity.Y * friction);
		}

		public override String ToString()
		{
			return friction.ToString();
		}

		/** Amount acessor. */
		public float Amount
		{
			get
			{
				return friction;
			}
			set
			{
				friction = value;
			}
		}
	}
}
