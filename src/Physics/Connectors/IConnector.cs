using WinPridaraDock.Physics.Entities;
using WinPridaraDock.Physics.Forces;
using WinPridaraDock.Physics.Constraints;

namespace WinPridaraDock.Physics.Connectors
{
	/** Connects two entities; the model runs it as a constraint too. */
	public interface IConnector : IConstraint
	{
		IEntity EntityA { get; set; }

		IEntity EntityB { get; set; }

		IForce GetForce(IEntity ent);

		bool Calculate();
	}
}
