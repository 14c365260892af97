/*
 * Reassembles streamed IQ data that arrives split into chunks and forwards it to the client's
 * complete or new-data handler. Each Create overload wraps a client delegate in a new shim and
 * returns a delegate bound to the shim's CompleteEventShim or NewDataEventShim. The server invokes
 * that delegate, and the shim either passes the event args straight through or, for multi-chunk
 * data, copies each chunk into a final array and raises the client handler once, on the last
 * chunk. Final arrays live in static tables keyed by a slot index, so every shim built with the
 * same index shares one double array and one float array, while the write position is kept per
 * shim. Chunks of one stream must therefore arrive in order, starting at index 0, through the same
 * shim.
 */
using System;
using System.Runtime.Remoting;
using System.Collections;

namespace Agilent.SAPhysics.IQPairsStream
{
    /// <summary>
    /// An EventHandler that forwards the event to the applications event handler.  This EventHandler performs chunking as well.
    /// </summary>
    public class EventShim1 : Agilent.Physics.PhysicsResultShim1
    {
        // Storage for final chunked data arrays and index (for all instances of this shim, not just this instance)
        static Hashtable m_FinalDataArrays = new Hashtable();
        /// <summary>
        /// Float counterpart of the double table; the keys are the same slot index and the values
        /// are float arrays of twice AcquisitionPoints.
        /// </summary>
        static Hashtable m_FinalDataFloatArrays = new Hashtable();

        // Storage for the applications event handler delegate
        CompleteEventHandler m_CompleteEvent;
        /// <summary>
        /// Each constructor sets only one of the two handlers; the chunking methods test
        /// m_CompleteEvent for null to choose which handler to raise.
        /// </summary>
        NewDataEventHandler m_NewDataEvent;

        //index in destination array (this particular instance)
        int m_DestIndex;
        /// <summary>
        /// Write position into the float final array; it is reset when chunk 0 arrives and advanced
        /// by each non-last chunk's length.
        /// </summary>
        int m_DestIndexFloat;

        //which final data array to use (index)
        int m_FinalDataArrayIndex;
      
        /// <summary>
        /// Uses slot 0 of the shared tables, the same slot as the index-taking overload given 0.
        /// </summary>
        private EventShim1(CompleteEventHandler completeEvent)
        {
            m_CompleteEvent += completeEvent;
            this.m_FinalDataArrayIndex = 0;
        }
        private EventShim1(CompleteEventHandler completeEvent, int arrayListIndex)
        {
            m_CompleteEvent += completeEvent;
            this.m_FinalDataArrayIndex = arrayListIndex;
        }
        /// <summary>
        /// m_FinalDataArrayIndex keeps its default of 0, so new-data shims share slot 0 with
        /// complete shims built without an index.
        /// </summary>
        private EventShim1(NewDataEventHandler newDataEvent)
        {
            m_NewDataEvent += newDataEvent;
        }

        public void CompleteEventShim(object sender, object outputs)
        {
            // outputs must implement ICompleteEventArgs; otherwise the cast throws
            // InvalidCastException before any handler runs.
            ICompleteEventArgs args = (ICompleteEventArgs)outputs;
            
            if (args.Data != null) {
                // Double data is reassembled only when the sender is a remoting transparent proxy,
                // and an in-process sender's chunks are forwarded one by one; the float branch
                // below has no such proxy test.
                if (RemotingServices.IsTransparentProxy(sender) && args.ChunkCount > 1)
                {
                    AllocateFinalDataArrayIfNeeded(args.AcquisitionPoints * 2);
                    ChunkDoubles(sender, args);
                }
                else
                {
                    m_CompleteEvent(sender, args);
                }
            }
            else if (args.DataFloat != null) {
                if (args.ChunkCount > 1)
                {
                    AllocateFinalDataFloatArrayIfNeeded(args.AcquisitionPoints * 2);
                    ChunkFloats(sender, args);
                }
                else
                {
                    m_CompleteEvent(sender, args);
                }                
            }
            else
            {
                // With neither array set, the args go to the client unchanged.
                m_CompleteEvent(sender, args);
            }
        }

        /// <summary>
        /// Routes data the same way as CompleteEventShim, but unchunked args go to the new-data
        /// handler; for chunked data the chunking methods still prefer m_CompleteEvent, which is
        /// null in shims made from a NewDataEventHandler.
        /// </summary>
        public void NewDataEventShim(object sender, object outputs)
        {
            ICompleteEventArgs args = (ICompleteEventArgs)outputs;

            if (args.Data != null) {
                if (RemotingServices.IsTransparentProxy(sender) && args.ChunkCount > 1)
                {
                    AllocateFinalDataArrayIfNeeded(args.AcquisitionPoints * 2);
                    ChunkDoubles(sender, args);
                }
                else
                {
                    m_NewDataEvent(sender, args);
                }
            }
            else if (args.DataFloat != null) {
                if (args.ChunkCount > 1)
                {
                    AllocateFinalDataFloatArrayIfNeeded(args.AcquisitionPoints * 2);
                    ChunkFloats(sender, args);
                }
                else
                {
                    m_NewDataEvent(sender, args);
                }
            }
            else
            {
                m_NewDataEvent(sender, args);
            }
        }

        public void ChunkDoubles(object sender, ICompleteEventArgs args)
        {
            // A new stream is detected only by chunk 0; if that chunk is skipped, copying
            // continues from where the previous stream left off.
            if (args.ChunkIndex == 0) {
                m_DestIndex = 0;
            }

            // Example with AcquisitionPoints 5 (10 values) and chunks of 4: chunks 0 and 1 fill
            // positions 0 to 7, so the last chunk copies only 10 - 8 = 2 values and ignores any
            // further entries in its array.
            if (args.ChunkIndex == args.ChunkCount - 1)
            {// last chunk	
                // The problem here is that the last chunk has different length
                int lastChunkLength = 2 * args.AcquisitionPoints - m_DestIndex;
                double[] chunkedArray = (double[])(m_FinalDataArrays[m_FinalDataArrayIndex]);

                Array.Copy(args.Data, 0, chunkedArray, m_DestIndex, lastChunkLength);
                // (Same as last chunk runt event with complete result)
                args.setData(chunkedArray);
                // The args now carry the whole shared array rather than the last chunk, and the
                // client receives the same array object on every stream of that length in this
                // slot.
                if (m_CompleteEvent != null)
                    m_CompleteEvent(sender, args);
                else
                    m_NewDataEvent(sender, args);
            }
            else {
                double[] chunkedArray = (double[])(m_FinalDataArrays[m_FinalDataArrayIndex]);

                // Intermediate chunks are copied whole, and no event is raised until the last
                // chunk arrives.
                Array.Copy(args.Data, 0, chunkedArray, m_DestIndex, args.Data.Length);
                m_DestIndex = m_DestIndex + args.Data.Length;
            }

        }

        public void ChunkFloats(object sender, ICompleteEventArgs args)
        {
            if (args.ChunkIndex == 0)
            {
                m_DestIndexFloat = 0;
            }

            // Uses the same arithmetic as ChunkDoubles, applied to the float array and
            // m_DestIndexFloat.
            if (args.ChunkIndex == args.ChunkCount - 1)
            {// last chunk	
                // The problem here is that the last chunk has different length
                int lastChunkLength = 2 * args.AcquisitionPoints - m_DestIndexFloat;
                float[] chunkedArray = (float[])(m_FinalDataFloatArrays[m_FinalDataArrayIndex]);

                Array.Copy(args.DataFloat, 0, chunkedArray, m_DestIndexFloat, lastChunkLength);
                // (Same as last chunk runt event with complete result)
                args.setDataFloat(chunkedArray);
                if (m_CompleteEvent != null)
                    m_CompleteEvent(sender, args);
                else
                    m_NewDataEvent(sender, args);
            }
            else
            {
                float[] chunkedArray = (float[])(m_FinalDataFloatArrays[m_FinalDataArrayIndex]);

                Array.Copy(args.DataFloat, 0, chunkedArray, m_DestIndexFloat, args.DataFloat.Length);
                m_DestIndexFloat = m_DestIndexFloat + args.DataFloat.Length;
            }

        }

        /// <summary>
        /// A double-only variant: allocation happens only on chunk 0, every chunk including the
        /// last is copied whole, and the original outputs object is forwarded after setData
        /// replaces its data.
        /// </summary>
        public void CompleteEventShimOld(object sender, object outputs)
        {
            ICompleteEventArgs args = (ICompleteEventArgs)outputs;

            if (args.ChunkCount > 1 && RemotingServices.IsTransparentProxy(sender)) {
                if (args.ChunkIndex == 0)
                {// first chunk
                    AllocateFinalDataArrayIfNeeded(args.AcquisitionPoints * 2);
                    
                    m_DestIndex = 0;
                }
                double[] chunkedArray = (double[])(m_FinalDataArrays[m_FinalDataArrayIndex]);

                Array.Copy(args.Data, 0, chunkedArray, m_DestIndex, args.Data.Length);

                m_DestIndex = m_DestIndex + args.Data.Length;

                if (args.ChunkIndex == args.ChunkCount - 1)
                {// last chunk
                    // we copied the last chunk into the m_FinalDataArray, now send the event    
                    args.setData(chunkedArray);
                    m_CompleteEvent(sender, outputs);
                }
            }
            else {
                m_CompleteEvent(sender, outputs);
            }
        }

        /// <summary>
        /// The returned delegate keeps the new shim alive, so its write positions persist across
        /// the calls made through it.
        /// </summary>
        public static CompleteEventHandler Create(CompleteEventHandler target)
        {
            return new CompleteEventHandler(new EventShim1(target).CompleteEventShim);
        }

        public static NewDataEventHandler Create(NewDataEventHandler target)
        {
            return new NewDataEventHandler(new EventShim1(target).NewDataEventShim);
        }

        /// <summary>
        /// arrayListIndex picks the slot in the shared tables, letting separate streams keep
        /// separate final arrays.
        /// </summary>
        public static CompleteEventHandler Create(CompleteEventHandler target, int arrayListIndex)
        {
            return new CompleteEventHandler(new EventShim1(target, arrayListIndex).CompleteEventShim);
        }

        /// <summary>
        /// A stream of another length gets a new array, so the client is handed exactly the
        /// stream's values and no tail of an earlier, longer stream.
        /// </summary>
        private void AllocateFinalDataArrayIfNeeded(int length)
        {
            // An existing entry is replaced by Remove followed by Add, because Hashtable.Add
            // throws on a key that is already present.
            if (!m_FinalDataArrays.ContainsKey(m_FinalDataArrayIndex)) {
                m_FinalDataArrays.Add(m_FinalDataArrayIndex, new double[length]);
            }
            else {
                if (((double[])(m_FinalDataArrays[m_FinalDataArrayIndex])).Length != length) {
                    m_FinalDataArrays.Remove(m_FinalDataArrayIndex);
                    m_FinalDataArrays.Add(m_FinalDataArrayIndex, new double[length]);
                }
            }
        }

        /// <summary>
        /// The float twin of the double allocator, using the same slot index in the float table.
        /// </summary>
        private void AllocateFinalDataFloatArrayIfNeeded(int length)
        {
            if (!m_FinalDataFloatArrays.ContainsKey(m_FinalDataArrayIndex))
            {
                m_FinalDataFloatArrays.Add(m_FinalDataArrayIndex, new float[length]);
            }
            else
            {
                if (((float[])(m_FinalDataFloatArrays[m_FinalDataArrayIndex])).Length != length)
                {
                    m_FinalDataFloatArrays.Remove(m_FinalDataArrayIndex);
                    m_FinalDataFloatArrays.Add(m_FinalDataArrayIndex, new float[length]);
                }
            }
        }


    }
}
