/*
 * Each test adds shims as handlers on a server in another AppDomain, runs an acquisition or a
 * setup start, and checks what the handlers collected. Receive casts each event's outputs and
 * appends it to m_Received, and AssertWholeRecord then checks that list. Acquire(1000, 300, false)
 * sends 2000 values in (2000 + 299) / 300 = 7 chunks, the last one holding 200 values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using Agilent.Physics;
using Agilent.SAPhysics.IQPairsStream;
using Stubs;
using Xunit;
using Setup = Agilent.SAPhysics.ExternalAmpCorSetup;

namespace Tests
{
    /// <summary>
    /// Each event as a client receives it through the shims, from a stand-in server in another
    /// AppDomain, then the reassembly rules that the events rest on. One class, so that the
    /// tests, which share the shims' static buffers, run one at a time.
    /// </summary>
    public class EventShimTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own server, Guid and
        /// list.
        /// </summary>
        private readonly PhysicsServer m_Server = PhysicsServer.CreateInOtherDomain();
        private readonly Guid m_Guid = Guid.NewGuid();
        private readonly List<ICompleteEventArgs> m_Received = new List<ICompleteEventArgs>();

        private void Receive(object sender, object outputs)
        {
            m_Received.Add((ICompleteEventArgs)outputs);
        }

        /// <summary>
        /// One event arrived, holding the whole record of the stand-in's acquisition: value i is i.
        /// </summary>
        private static void AssertWholeRecord(List<ICompleteEventArgs> received, int points)
        {
            // Assert.Single fails unless exactly one event arrived, so this checks that the shim
            // held back the separate chunks and passed on one event.
            ICompleteEventArgs args = Assert.Single(received);
            Assert.Equal(2 * points, args.Data.Length);
            for (int i = 0; i < args.Data.Length; i++)
            {
                // Each value equals its index because MakeChunk fills position i of chunk c with c
                // * chunkLength + i.
                Assert.Equal(i, args.Data[i]);
            }
        }

        [Fact]
        public void SetupCompletionReachesTheClientOnceUntilRemoved()
        {
            List<object> received = new List<object>();
            Setup.CompleteEventHandler d = Setup.EventShim1.Create((sender, outputs) =>
            {
                // The server raises the event with this from its own domain, so the sender arrives
                // as a proxy.
                Assert.True(RemotingServices.IsTransparentProxy(sender));
                received.Add(outputs);
            });
            m_Server.AddCompleteEventHandler(d, m_Guid);
            m_Server.StartSetup(ExtAmpCorRequestMode.Data);
            m_Server.RemoveCompleteEventHandler(d, m_Guid);
            m_Server.StartSetup(ExtAmpCorRequestMode.Data);
            // The second StartSetup adds nothing because the handler was removed, so only the
            // first mode is in the list.
            Assert.Equal(new object[] { ExtAmpCorRequestMode.Data }, received);
        }

        [Fact]
        public void RemoteDoubleChunksCompleteOnceAsOneRecord()
        {
            m_Server.AddCompleteEventHandler(EventShim1.Create(new CompleteEventHandler(Receive)), m_Guid);
            m_Server.Acquire(1000, 300, false);
            AssertWholeRecord(m_Received, 1000);
            // A shorter stream after it on the same buffer index gets its own length, no stale tail.
            m_Received.Clear();
            // This sends 1000 values in (1000 + 299) / 300 = 4 chunks, the last one holding 100.
            // The single event must hold exactly 1000 values, not the 2000-value array from the
            // run before.
            m_Server.Acquire(500, 300, false);
            AssertWholeRecord(m_Received, 500);
        }

        [Fact]
        public void RemoteDoubleChunksArriveAsNewDataOnceAsOneRecord()
        {
            m_Server.AddNewDataEventHandler(EventShim1.Create(new NewDataEventHandler(Receive)), m_Guid);
            m_Server.Acquire(1000, 300, false);
            AssertWholeRecord(m_Received, 1000);
        }

        [Fact]
        public void ShimsWithDifferentIndexesKeepDifferentArrays()
        {
            List<ICompleteEventArgs> other = new List<ICompleteEventArgs>();
            m_Server.AddCompleteEventHandler(EventShim1.Create(new CompleteEventHandler(Receive), 1), m_Guid);
            // This shim uses buffer index 2, while the shim above uses 1.
            m_Server.AddCompleteEventHandler(EventShim1.Create((sender, outputs) => other.Add((ICompleteEventArgs)outputs), 2), m_Guid);
            m_Server.Acquire(1000, 300, false);
            AssertWholeRecord(m_Received, 1000);
            AssertWholeRecord(other, 1000);
            // The two records must be different array objects, so neither reassembly writes into
            // the other's buffer.
            Assert.NotSame(m_Received[0].Data, other[0].Data);
        }

        [Fact]
        public void OlderPathReassemblesRemoteDoubleChunks()
        {
            // Target is the shim object behind the delegate, so its CompleteEventShimOld can be
            // added as the handler instead.
            EventShim1 shim = (EventShim1)EventShim1.Create(new CompleteEventHandler(Receive)).Target;
            m_Server.AddCompleteEventHandler(new CompleteEventHandler(shim.CompleteEventShimOld), m_Guid);
            m_Server.Acquire(1000, 300, false);
            AssertWholeRecord(m_Received, 1000);
        }

        [Fact]
        public void SingleChunkAndEventWithoutDataGoOnUnchanged()
        {
            CompleteEventHandler d = EventShim1.Create(new CompleteEventHandler(Receive));
            double[] data = { 1, 2 };
            // A chunk count of 1 marks this data as already whole.
            CompleteEventArgs single = new CompleteEventArgs(data, null, 1, 0, 1);
            CompleteEventArgs empty = new CompleteEventArgs(null, null, 0, 0, 0);
            // The server's proxy as sender, so that only the chunk count keeps the data whole.
            d(m_Server, single);
            d(m_Server, empty);
            Assert.Equal(new ICompleteEventArgs[] { single, empty }, m_Received);
            // The event goes on with the same array, not a copy.
            Assert.Same(data, single.Data);
        }

        [Fact]
        public void LocalDoubleChunksGoOnOneByOneAndLocalFloatChunksAreReassembled()
        {
            CompleteEventHandler d = EventShim1.Create(new CompleteEventHandler(Receive));
            // The sender is a plain object, not a proxy. Double chunks then arrive as separate
            // events, while the two float chunks arrive as one, so there are three events in all.
            object sender = new object();
            d(sender, new CompleteEventArgs(new double[] { 0, 1 }, null, 2, 0, 2));
            d(sender, new CompleteEventArgs(new double[] { 2, 3 }, null, 2, 1, 2));
            d(sender, new CompleteEventArgs(null, new float[] { 0, 1 }, 2, 0, 2));
            d(sender, new CompleteEventArgs(null, new float[] { 2, 3 }, 2, 1, 2));
            Assert.Equal(3, m_Received.Count);
            Assert.Equal(new double[] { 0, 1 }, m_Received[0].Data);
            Assert.Equal(new double[] { 2, 3 }, m_Received[1].Data);
            Assert.Equal(new float[] { 0, 1, 2, 3 }, m_Received[2].DataFloat);
        }
    }
}
