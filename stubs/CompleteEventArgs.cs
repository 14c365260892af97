// Stand-in: the event arguments that the physics server sends with its I/Q data events. The
// server is a host program that is not rebuilt here.
using System;
using Agilent.SAPhysics.IQPairsStream;

namespace Stubs
{
    /// <summary>
    /// One chunk of an I/Q record. It travels by value, so the shim's setData and setDataFloat act
    /// on the client's copy.
    /// </summary>
    [Serializable]
    public class CompleteEventArgs : ICompleteEventArgs
    {
        private double[] m_Data;
        private float[] m_DataFloat;
        private readonly int m_AcquisitionPoints;
        private int m_ChunkIndex;
        private int m_ChunkCount;

        public CompleteEventArgs(double[] data, float[] dataFloat, int acquisitionPoints, int chunkIndex, int chunkCount)
        {
            m_Data = data;
            m_DataFloat = dataFloat;
            m_AcquisitionPoints = acquisitionPoints;
            m_ChunkIndex = chunkIndex;
            m_ChunkCount = chunkCount;
        }

        public double[] Data
        {
            get { return m_Data; }
        }

        public float[] DataFloat
        {
            get { return m_DataFloat; }
        }

        public int AcquisitionPoints
        {
            get { return m_AcquisitionPoints; }
        }

        public int ChunkIndex
        {
            get { return m_ChunkIndex; }
        }

        public int ChunkCount
        {
            get { return m_ChunkCount; }
        }

        public void setData(double[] arg)
        {
            m_Data = arg;
        }

        public void setDataFloat(float[] arg)
        {
            m_DataFloat = arg;
        }

        public void setChunkIndex(int chunkIndex)
        {
            m_ChunkIndex = chunkIndex;
        }

        public void setChunkCount(int chunkCount)
        {
            m_ChunkCount = chunkCount;
        }
    }
}
