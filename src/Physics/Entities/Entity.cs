using System;
using System.Collections;
using System.Drawing;

using WinPridaraDock.Physics.Forces;

namespace WinPridaraDock.Physics.Entities
{
	/** An entity of the simulation. The elementary object that receives
	 * forces and can belong to a polygon. */
	public class Entity : IEntity
	{
		// mass of the entity
		protected float mass;

		// the net force that is acting on the entity
		public Vector Force;

		// position of the entity
        protected PointF position;
        /// <summary>
        /// Verlet state: velocity is implied by Position minus PreviousPosition, so writing either
        /// one changes the speed.
        /// </summary>
        protected PointF previousPosition;

		// user data the entity holds
		protected object data;

		// the forces acting on the entity
		protected ArrayList forces;
		protected ArrayList instantForces;

		/** Creates an entity at the given position with the 
		 * given mass and user data. */
		public Entity(float x, float y, float mass, object data)
			: this(x, y, mass)
		{ 
			this.data = data;
		}

		/** Creates an entity at the given position with the
		 * given mass. */
		public Entity(float x, float y, float mass)
		{ 
			// Both positions start equal, so a new entity is at rest.
			previousPosition.X = position.X = x;
			previousPosition.Y = position.Y = y;
			
			this.mass = mass;

			forces = new ArrayList();
			instantForces = new ArrayList();
		}

        /** Applies the given force to the entity. */
        public void AddForce(IForce force)
		{ 
			// The list allows duplicates, so a force added twice counts twice. Remove drops one
			// occurrence.
			forces.Add(force);
		}

        /** Removes a given force. */
        public void RemoveForce(IForce force)
		{ 
			forces.Remove(force);
		}

		/** Applies the given force to the entity until the 
		 * next round of forces are calculated - usefull for
		 * on demand forces like user mouse input. */
        public void AddInstantForce(IForce force)
		{ 
			instantForces.Add(force);
		}

		/** Simulates motion using the Verlet algorithm. */
		public virtual void Integrate(float step)
		{ 
			float prevX = position.X;
			float prevY = position.Y;

			// This is x' = x + (x - xPrev) + F·step². For example, step 0.02 and Force.Y 1000 add
			// 0.4 to the displacement.
			position.X = prevX + Velocity.X + Force.X * step * step;
			position.Y = prevY + Velocity.Y + Force.Y * step * step;

			// PreviousPosition must only be overwritten after both axes are computed, because
			// Velocity reads it.
			previousPosition.X = prevX;
			previousPosition.Y = prevY;
		}

		/** Sums all the forces the entity is being acted upon.*/
		public virtual void AccumulateForces()
		{ 
			// The net force is rebuilt from zero on every call.
			Force.Y = Force.X = 0;

			foreach (IForce force in forces)
			{ 
				Force += force.Calculate(this);
			}

			foreach (IForce force in instantForces)
			{ 
				Force += force.Calculate(this);
			}

			// Instant forces count for exactly one accumulation.
			instantForces.Clear();
		}

		/** Calculates the distance betweton this entity and the given position. */
        public float Distance(PointF point)
		{
			return Distance(point.X, point.Y);
		}

		/** Calculates the distance betweton this entity and the given position. */
		public float Distance(float x, float y)
		{ 
			float xDist = Position.X - x;
			float yDist = Position.Y - y;

			return (float)Math.Sqrt(xDist * xDist + yDist * yDist);
		}

		/** User data holder. */
		public object Data
		{
			get
			{
				return data;
			}
		}

		/** Entity mass. */
		public float Mass
		{
			get
			{
				return mass;
			}

			set
			{ 
				mass = value;
			}
		}

		/** Sets the position of the entity for the current and previous positions. */
		public void SetPosition(float X, float Y)
		{ 
			// Unlike the Position setter, this zeroes the velocity. Use it to teleport without
			// flinging the entity.
			previousPosition.X = position.X = X;
			previousPosition.Y = position.Y = Y;
		}

		/** Position acessor. */
        public PointF Position
		{
			get
			{
				return position;
			}

			set
			{
				position = value;
			}
		}

		/** Previous position acessor. */
        public PointF PreviousPosition
		{
			get
			{
				return previousPosition;
			}
			set
			{
				previousPosition = value;
			}
		}

		/** Velocity, calculated via Verlet algorithm. */
		public Vector Velocity
		{
			get
			{
                // This is the displacement per step, not per second.
                return new Vector(
					(Position.X - PreviousPosition.X),
					(Position.Y - PreviousPosition.Y));
			}
		}

		/** Net force acting upon the entity. Automatically updated on
		 * integration. */
		public Vector ForcesSum
		{
			get
			{ 
				return Force;
			}
		}
	}
}
