using WinPridaraDock.Physics.Entities;

namespace WinPridaraDock.Physics.Forces
{
	/** A force that acts on an entity; Entity sums them on each step. */
	public interface IForce
	{
		Vector Calculate(IEntity ent);
	}
}
