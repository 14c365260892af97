using System;

namespace Agilent.SAPhysics.ListSequence
{
    /// <summary>
    /// Interface holds the delegates which will notify the client when the sequence has been prepared.
    /// </summary>
    public interface IListSequenceEventsAlgorithm2 : IListSequenceEventsAlgorithm
    {
        /// <summary>
        /// Sets the delegate for notification when waveform has been prepared        
        /// </summary>
        /// <param name="d">
        /// Delegate
        /// </param>
        /// <param name="guid">
        /// </param>
        void AddSequencePreparedEventHandler(EventHandler d, Guid guid);

        /// <summary>
        /// Removes the delegate object that is to be informed when the sequence has been prepared, stops watching event
        /// </summary>
        /// <param name="d">
        /// Delegate
        /// </param>
        /// <param name="guid">
        /// </param>
        void RemoveSequencePreparedEventHandler(EventHandler d, Guid guid);     
    }    
}
