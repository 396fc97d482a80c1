namespace WinPridaraDock.Physics.Entities
{
	/** An entity that stays still until the users moves it. Usefull as
	 * a master entity on some constraints. */
	public class AnchoredEntity : Entity
	{
        /** Creates an anchored entity at the given position with the given user data.
         * x and y cannot be longs, because this constructor would conflict with the older one. */
		public AnchoredEntity(float x, float y, object data)
			: base(x, y, 1, data)
		{ }

        /** Creates an anchored entity at the given position. */
		public AnchoredEntity(float x, float y)
            : base(x, y, 1)
		{ }

		/// <summary>
		/// No force accumulation and no integration, so the entity moves only when its position is
		/// set directly.
		/// </summary>
		public override void AccumulateForces()
		{ }

		public override void Integrate(float step)
		{ }

		/** Horizontal placement acessor. */
		public float X
		{
			get
			{
				return position.X;
			}
			set
			{ 
				// Only the current position changes, so Velocity reports the move until something
				// resets PreviousPosition.
				position.X = value;
			}
		}

		/** Vertical placement acessor. */
		public float Y
		{
			get
			{
				return position.Y;
			}
			set
			{ 
				position.Y = value;
			}
		}
	}
}
