using System;

namespace Agilent.SAPhysics.PhysicsStatus
{
    /// <summary>
    /// Interface holds the event handlers.
    /// </summary>
    public interface IPhysicsStatusEventsAlgorithm3 : IPhysicsStatusEventsAlgorithm2
    {
        /// <summary>
        /// Sets the delegate for notification of physics debug events
        /// </summary>
        /// <param name="d">
        /// Delegate for PhysicsDebugEventHandler
        /// </param>
        /// <param name="guid">
        ///  Guid for notify client
        /// </param>
        void AddPhysicsDebugEventHandler(EventHandler d, Guid guid);

        /// <summary>
        /// Removes the delegate object that is to be informed of physics debug events; the event is no longer watched.
        /// </summary>
        /// <param name="d">
        /// Delegate for PhysicsDebugEventHandler.
        /// </param>
        /// <param name="guid">
        ///  Guid for notify client
        /// </param>
        void RemovePhysicsDebugEventHandler(EventHandler d, Guid guid);
    }
}
