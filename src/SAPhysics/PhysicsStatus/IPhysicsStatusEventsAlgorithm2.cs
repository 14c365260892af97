namespace Agilent.SAPhysics.PhysicsStatus
{
    /// <summary>
    /// Base of IPhysicsStatusEventsAlgorithm3; the client calls none of its members.
    /// </summary>
    public interface IPhysicsStatusEventsAlgorithm2
    {
    }
}
