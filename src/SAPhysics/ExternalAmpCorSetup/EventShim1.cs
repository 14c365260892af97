using Agilent.Physics;
namespace Agilent.SAPhysics.ExternalAmpCorSetup
{
    /// <summary>
    /// This class contains the event shim for the callback event handlers from ExternalAmpCorSetupEventsAlgorithm
    /// </summary>
    public class EventShim1 : PhysicsResultShim1
    {
        //private event-handler to store the client's reference
        private CompleteEventHandler m_CompleteEvent;

        //private constructor to set the event handlers passed by the client. 
        //This private constructor will be accessed by the public create methods 
        //to get the EventShim object.
        private EventShim1(
            CompleteEventHandler completeEvent)
        {
            // The shim holds exactly one client delegate; if it is null, CompleteEventShim throws
            // when the event is raised.
            m_CompleteEvent += completeEvent;
        }

        /// <summary>
        /// Forwards the complete event to the client's event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="outputs"></param>
        public void CompleteEventShim(object sender, object outputs)
        {
            //forward the event with the outputs to the client's handler
            m_CompleteEvent(sender, outputs);
        }


        /// <summary>
        /// Creates a complete event handler that forwards through a new EventShim object
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static CompleteEventHandler Create(CompleteEventHandler target)
        {
            // The returned delegate points at a new shim each time, so calling Create twice on the
            // same target gives two distinct delegates, and removal needs the same instance that
            // was added.
            return new CompleteEventHandler(new EventShim1(target).CompleteEventShim);
        }

    }
}
