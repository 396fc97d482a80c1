namespace WinPridaraDock.Physics.Forces
{
	/** Simulates gravity force. */
	public class Gravity
	{
		// gravity force
		static Force gravity;

		/** Gravity force acessor. */
		public static Force GravityForce
		{
			get
			{
				return gravity;
			}
			set
			{
				gravity = value;
			}
		}

		/// <summary>
		/// The default pulls along +Y, which is downward in screen coordinates.
		/// </summary>
		static Gravity()
		{ 
			//default gravity
			gravity = new Force(0,1000);
		}
	}
}
