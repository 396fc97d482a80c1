using WinPridaraDock.Physics.Entities;
using WinPridaraDock.Physics.Forces;
using WinPridaraDock.Physics.Constraints;

namespace WinPridaraDock.Physics.Connectors
{
	/**
	 * Anchors a given entity to another entity, which should usually be a AnchoredEntity.
	 * Constraining works by simply updating the position of the slave entity to the one of of the
	 * master entity. 
	 */
	public class Anchor : IConnector, IConstraint
	{ 
		private IEntity master;
		private IEntity slave;

        public Anchor(IEntity master, IEntity slave)
		{ 
			this.master = master;
			this.slave = slave;
		}

        public IEntity EntityA
		{
			get
			{ 
				return master;
			}
			
			set
			{ 
				master = value;
			}
		}
		
		public IEntity EntityB
		{ 
			get
			{ 
				return slave;
			}
			
			set
			{ 
				slave = value;
			}
		}

		/// <summary>
		/// An anchor acts only through Constrain and never adds a force.
		/// </summary>
		public IForce GetForce(IEntity ent)
		{
			return new Force(0, 0);
		}

		public bool Calculate()
		{
			return true;
		}

		public void Constrain()
		{
			// If either end is unset this does nothing, so a half-attached anchor is allowed.
			if (slave == null || master == null)
			{ 
				return;
			}

			// Only the current position is copied; the slave's PreviousPosition is left unchanged,
			// so its derived Velocity includes the jump.
			slave.Position = master.Position;
		}
	}
}
