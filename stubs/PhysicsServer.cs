// Stand-in for the physics server, a host program that is not rebuilt here: it keeps the
// delegates that clients add and raises the events that clients receive.
using System;
using Agilent.Physics;
using Agilent.SAPhysics.ListSequence;
using Agilent.SAPhysics.PhysicsStatus;
using IQ = Agilent.SAPhysics.IQPairsStream;
using Setup = Agilent.SAPhysics.ExternalAmpCorSetup;

namespace Stubs
{
    /// <summary>
    /// The server's algorithm object. A client reaches it through a proxy, as it reaches the real
    /// server, so its callbacks come to the shims with a proxy as sender.
    /// </summary>
    public class PhysicsServer : MarshalByRefObject, IQ.IIQPairsStreamEventsAlgorithm,
        Setup.IExternalAmpCorSetupEventsAlgorithm, IPhysicsStatusEventsAlgorithm3, IListSequenceEventsAlgorithm2
    {
        private IQ.CompleteEventHandler m_CompleteEvent;
        private IQ.NewDataEventHandler m_NewDataEvent;
        private IQ.WaitForTriggerEventHandler m_WaitForTriggerEvent;
        private EventHandler m_TriggeredEvent;
        private Setup.CompleteEventHandler m_SetupCompleteEvent;
        private EventHandler m_PhysicsDebugEvent;
        private EventHandler m_SequencePreparedEvent;

        /// <summary>
        /// Makes a server in a new AppDomain and returns the proxy that the client holds.
        /// </summary>
        public static PhysicsServer CreateInOtherDomain()
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            AppDomain domain = AppDomain.CreateDomain("PhysicsServer", null, setup);
            return (PhysicsServer)domain.CreateInstanceAndUnwrap(typeof(PhysicsServer).Assembly.FullName,
                                                                 typeof(PhysicsServer).FullName);
        }

        /// <summary>
        /// An acquisition of points I/Q pairs, value i of the record being i, sent in chunks of
        /// chunkLength values: wait-for-trigger, triggered, every chunk as new data, every chunk as
        /// complete, then one physics debug event.
        /// </summary>
        public void Acquire(int points, int chunkLength, bool asFloat)
        {
            m_WaitForTriggerEvent?.Invoke(this, null);
            m_TriggeredEvent?.Invoke(this, EventArgs.Empty);
            int chunkCount = (2 * points + chunkLength - 1) / chunkLength;
            for (int chunk = 0; chunk < chunkCount; chunk++)
            {
                m_NewDataEvent?.Invoke(this, MakeChunk(points, chunkLength, chunk, chunkCount, asFloat));
            }
            for (int chunk = 0; chunk < chunkCount; chunk++)
            {
                m_CompleteEvent?.Invoke(this, MakeChunk(points, chunkLength, chunk, chunkCount, asFloat));
            }
            m_PhysicsDebugEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The setup's start, the asynchronous PreConfigure: completes with the mode as outputs.
        /// </summary>
        public void StartSetup(ExtAmpCorRequestMode mode)
        {
            m_SetupCompleteEvent?.Invoke(this, mode);
        }

        public void PrepareSequence()
        {
            m_SequencePreparedEvent?.Invoke(this, EventArgs.Empty);
        }

        private static CompleteEventArgs MakeChunk(int points, int chunkLength, int chunk, int chunkCount, bool asFloat)
        {
            int start = chunk * chunkLength;
            int length = Math.Min(chunkLength, 2 * points - start);
            double[] data = new double[length];
            float[] dataFloat = new float[length];
            for (int i = 0; i < length; i++)
            {
                data[i] = start + i;
                dataFloat[i] = start + i;
            }
            return asFloat ? new CompleteEventArgs(null, dataFloat, points, chunk, chunkCount)
                           : new CompleteEventArgs(data, null, points, chunk, chunkCount);
        }

        public void AddCompleteEventHandler(IQ.CompleteEventHandler d, Guid guid)
        {
            m_CompleteEvent += d;
        }

        public void RemoveCompleteEventHandler(IQ.CompleteEventHandler d, Guid guid)
        {
            m_CompleteEvent -= d;
        }

        public void AddNewDataEventHandler(IQ.NewDataEventHandler d, Guid guid)
        {
            m_NewDataEvent += d;
        }

        public void RemoveNewDataEventHandler(IQ.NewDataEventHandler d, Guid guid)
        {
            m_NewDataEvent -= d;
        }

        public void AddWaitForTriggerEventHandler(IQ.WaitForTriggerEventHandler d, Guid guid)
        {
            m_WaitForTriggerEvent += d;
        }

        public void RemoveWaitForTriggerEventHandler(IQ.WaitForTriggerEventHandler d, Guid guid)
        {
            m_WaitForTriggerEvent -= d;
        }

        public void AddTriggeredEventHandler(EventHandler d, Guid guid)
        {
            m_TriggeredEvent += d;
        }

        public void RemoveTriggeredEventHandler(EventHandler d, Guid guid)
        {
            m_TriggeredEvent -= d;
        }

        public void AddCompleteEventHandler(Setup.CompleteEventHandler d, Guid guid)
        {
            m_SetupCompleteEvent += d;
        }

        public void RemoveCompleteEventHandler(Setup.CompleteEventHandler d, Guid guid)
        {
            m_SetupCompleteEvent -= d;
        }

        public void AddPhysicsDebugEventHandler(EventHandler d, Guid guid)
        {
            m_PhysicsDebugEvent += d;
        }

        public void RemovePhysicsDebugEventHandler(EventHandler d, Guid guid)
        {
            m_PhysicsDebugEvent -= d;
        }

        public void AddSequencePreparedEventHandler(EventHandler d, Guid guid)
        {
            m_SequencePreparedEvent += d;
        }

        public void RemoveSequencePreparedEventHandler(EventHandler d, Guid guid)
        {
            m_SequencePreparedEvent -= d;
        }
    }
}
