using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Agilent.SAPhysics.ExternalAmpCorSetup
{
    /// <summary>
    /// This delegate should be raised upon successful completion of the Setup
    /// start method on the server.  The start method is the asynchronous equivalent
    /// of PreConfigure.
    /// </summary>
    public delegate void CompleteEventHandler(object sender, object outputs);

    /// <summary>
    /// This interface holds the event handlers that will notify the client after the
    /// start operation for the plugin completes. 
    /// </summary>
    public interface IExternalAmpCorSetupEventsAlgorithm
    {
        /// <summary>
        /// Sets the event handler that will be raised from the server
        /// when plugin fires the complete event due to start of PreConfigure
        /// </summary>
        /// <param name="d">
        /// Delegate
        /// </param>
        /// <param name="guid">
        /// </param>
        void AddCompleteEventHandler(CompleteEventHandler d,
                                     Guid guid);

        /// <summary>
        /// Removes the event handler that will be raised from the server
        /// when plugin fires the complete event due to start of PreConfigure; stops watching event
        /// </summary>
        /// <param name="d">
        /// Delegate
        /// </param>
        /// <param name="guid">
        /// </param>
        void RemoveCompleteEventHandler(CompleteEventHandler d,
                                      Guid guid);
    }



}
