using System;
using Agilent.Physics;

namespace Agilent.SAPhysics.IQPairsStream
{
    /// <summary>
    /// This delegate should be raised for information about the type of streaming
    /// just before the streaming end and after streaming has ended
    /// </summary>
    public delegate void CompleteEventHandler(object sender,object outputs);

    /// <summary>
    /// The event shims take their reassembly decisions from these members, and setData and
    /// setDataFloat swap in the assembled array before the client sees the event.
    /// </summary>
    public interface ICompleteEventArgs
    {
        /// <summary>
        /// Checked before DataFloat; when it is non-null, the float data is never looked at.
        /// </summary>
        double[] Data { get; }
        float[] DataFloat { get; }
        /// <summary>
        /// Number of I/Q pairs; the full sample array holds twice this many values.
        /// </summary>
        int AcquisitionPoints { get; }
        /// <summary>
        /// Note that ChunkIndex is zero based and ChunkCount is one based.
        /// </summary>
        int ChunkIndex { get; }
        /// <summary>
        /// A value of 1 or less means the data arrives whole and goes to the client unchanged.
        /// </summary>
        int ChunkCount { get; }

        void setData(double[] arg);
        void setDataFloat(float[] arg);
        void setChunkIndex(int chunkIndex);
        void setChunkCount(int chunkCount);
    }

    /// <summary>
    /// This interface hold the delegate that will notify the server after streaming completion
    /// or data available
    /// </summary>
    public interface IIQPairsStreamEventsAlgorithm
    {
        /// <summary>
        /// Sets the delegate for notification that streaming has completed
        /// </summary>
        /// <param name="d">Delegate</param>
        /// <param name="guid"></param>
        void AddCompleteEventHandler(CompleteEventHandler d,
                                     Guid guid);

        /// <summary>
        /// Removes the delegate object that is to be informed with the streaming completion. Stops
        /// watching event.
        /// </summary>
        /// <param name="d">Delegate</param>
        /// <param name="guid"></param>
        void RemoveCompleteEventHandler(CompleteEventHandler d,
                                     Guid guid);

        /// <summary>
        /// Sets the delegate that will be raised from the server when plugin fires the 
        /// triggered event after start
        /// </summary>
        /// <param name="d">
        /// Delegate
        /// </param>
        /// <param name="guid">
        /// </param>
        void AddTriggeredEventHandler(EventHandler d,
                                         Guid guid);

        /// <summary>
        /// Removes the event handler that will be raised from the server when plugin fires the 
        /// triggered event after start; stops watching event
        /// </summary>
        /// <param name="d">
        /// Delegate
        /// </param>
        /// <param name="guid">
        /// </param>
        void RemoveTriggeredEventHandler(EventHandler d,
                                            Guid guid);

        /// <summary>
        /// Sets the event handler that will be raised from the server
        /// when plugin fires the wait for trigger
        /// event after start
        /// </summary>
        /// <param name="d">
        /// Delegate
        /// </param>
        /// <param name="guid">
        /// </param>
        void AddWaitForTriggerEventHandler(WaitForTriggerEventHandler d,
                                         Guid guid);

        /// <summary>
        /// Removes the event handler that will be raised from the server
        ///  when plugin fires the wait for trigger
        /// event after start; stops watching event
        /// </summary>
        /// <param name="d">
        /// Delegate
        /// </param>
        /// <param name="guid">
        /// </param>
        void RemoveWaitForTriggerEventHandler(WaitForTriggerEventHandler d,
                                         Guid guid);

        /// <summary>
        /// Sets the delegate that will be raised from the server when plugin has new data available
        /// </summary>
        /// <param name="d">
        /// Delegate
        /// </param>
        /// <param name="guid">
        /// </param>
        void AddNewDataEventHandler(NewDataEventHandler d,
                                         Guid guid);

        /// <summary>
        /// Removes the event handler that will be raised from the server when plugin has new data available; stops watching event.
        /// </summary>
        /// <param name="d">
        /// Delegate
        /// </param>
        /// <param name="guid">
        /// </param>
        void RemoveNewDataEventHandler(NewDataEventHandler d,
                                            Guid guid);
    }

    /// <summary>
    /// The only port that carries I/Q pairs is PciExpress; LVDS carries raw data.
    /// </summary>
    public enum StreamPort
    {
        /// <summary>
        /// Streaming is disabled
        /// </summary>
        None,
        /// <summary>
        /// Raw data is being streamed by the LVDS cable
        /// </summary>
        LVDS,
        /// <summary>
        /// IQ pairs are being streamed by PCIe
        /// </summary>
        PciExpress,


    }

        /// <summary>
    /// This delegate should be raised when output data is available during streaming.
    /// </summary>
    public delegate void NewDataEventHandler(object sender, object data);

    /// <summary>
    /// This delegate should be raised when the plugin waits for the trigger after start.
    /// </summary>
    public delegate void WaitForTriggerEventHandler(object sender, object outputs);
}
