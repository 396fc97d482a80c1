namespace WinPridaraDock.Physics.Constraints
{
	/** Corrects entity positions on the relaxation step of the verlet integrator. */
	public interface IConstraint
	{
		void Constrain();
	}
}
