namespace Agilent.SAPhysics.ListSequence
{
    /// <summary>
    /// Base of IListSequenceEventsAlgorithm2; the client calls none of its members.
    /// </summary>
    public interface IListSequenceEventsAlgorithm
    {
    }
}
