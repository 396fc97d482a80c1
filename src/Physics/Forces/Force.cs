using WinPridaraDock.Physics.Entities;

namespace WinPridaraDock.Physics.Forces
{
	/** A simple uniform force that is duplicated on to all entities
	 * it is applied to. May be used as a global force that applies to all
	 * entities or a local force that only works on a particular entity. Usually
	 * becomes a member of a connector, constraint or polygon. */
	public class Force : IForce
	{
		//The actual force vector
		private Vector force;

		/** Creates a force with the given components. */
		public Force(float x, float y)
		{
			force = new Vector(x, y);
		}

        //Returns the force vector
        public Vector ToVector()
        {
            // Vector is a struct, so this returns an independent copy.
            return new Vector(force.X, force.Y);
        }

		/** Calculates the force for the given entity. This
		 * force does not depend on the entity. */
		public Vector Calculate(IEntity ent)
		{ 
			// Every entity gets the same value. Changing X or Y on this instance changes the force
			// for all holders, which Spring relies on.
			return force;
		}

		/** X-Component acessor.*/
		public float X
		{ 
			get
			{ 
				return force.X;
			}
			set
			{ 
				force.X = value;
			}
		}

		/** Y-Component acessor. */
		public float Y
		{ 
			get
			{ 
				return force.Y;
			}
			set
			{ 
				force.Y = value;
			}
		}
	}
}
