/*
 * Maps sample indexes of a recording onto channel activity, value counts and byte addresses in
 * device memory, combining the memory parameters with the project's recording mode and data
 * format. CalculateMpSp turns an index into a position in the ring of recorded points, measured
 * from the first pre-trigger point. IsPTValue and GetAddress both build on that position.
 */
using ZenraVex.DataClasses;
namespace ZenraVex.Communication
{
    public class MemoryParametersInfo
    {
        private MemoryParameters m_memoryParameters;
        private ProjectProperties m_properties;

        public MemoryParametersInfo(MemoryParameters memoryParameters, ProjectProperties properties)
        {
            m_memoryParameters = memoryParameters;
            m_properties = properties;
        }

        /// <summary>
        /// Out-of-range indexes count as inactive. In FAST format only input 0 can be active.
        /// Otherwise a channel is active if any of its act, min or max flags is set.
        /// </summary>
        public bool IsActivePChannel(int inputIndex)
        {
            if (inputIndex < 0 || inputIndex >= m_memoryParameters.pMeasurementValueMasks.Length)
            {
                return false;
            }
            if (ProjectProperties.RecDataFormat.FAST == m_properties.recDataFormat && inputIndex > 0)
            {
                return false;
            }
            return m_memoryParameters.pMeasurementValueMasks[inputIndex].hasAct || m_memoryParameters.pMeasurementValueMasks[inputIndex].hasMin || m_memoryParameters.pMeasurementValueMasks[inputIndex].hasMax;
        }

        public bool IsActiveTChannel(int inputIndex)
        {
            if (inputIndex < 0 || inputIndex >= m_memoryParameters.tMeasurementValueMasks.Length)
            {
                return false;
            }
            // FAST format leaves no T channel active.
            if (ProjectProperties.RecDataFormat.FAST == m_properties.recDataFormat)
            {
                return false;
            }
            return m_memoryParameters.tMeasurementValueMasks[inputIndex].hasAct || m_memoryParameters.tMeasurementValueMasks[inputIndex].hasMin || m_memoryParameters.tMeasurementValueMasks[inputIndex].hasMax;

        }

        public int GetValueCount()
        {
            // Point mode and the enum's default use the used-point count; other modes add the pre-
            // and post-trigger counts.
            if (m_properties.recMode == ProjectProperties.RecMode.POINT || m_properties.recMode == default(ProjectProperties.RecMode))
            {
                return m_memoryParameters.mPktPUsed;
            }
            else
            {
                return m_memoryParameters.mssRAMPreAnz + m_memoryParameters.mssRAMPastAnz;
            }
        }

        public int GetTValueCount()
        {
            // Integer division: for example, 10 values with mPktTGap 2 give 10 / 3 = 3.
            return GetValueCount() / (m_memoryParameters.mPktTGap + 1);
        }

        public bool IsPTValue(int index)
        {
            // True on every (mPktTGap + 1)-th ring position; for example, gap 2 marks positions 0,
            // 3 and 6.
            return CalculateMpSp(index) % (m_memoryParameters.mPktTGap + 1) == 0;

        }

        public int GetAddress(int index)
        {
            int mpsp = CalculateMpSp(index);
            if (m_properties.recDataFormat == default(ProjectProperties.RecDataFormat) || m_properties.recDataFormat == ProjectProperties.RecDataFormat.MIN_MAX)
            {
                // Each earlier position takes mPktPSize bytes, and the ceiling counts the T
                // positions before mpsp. For example, mpsp 4, gap 1, PSize 6 and TSize 2 give 24 +
                // 2 * 2 = 28.
                return mpsp * m_memoryParameters.mPktPSize + (int)System.Math.Ceiling((double)mpsp / (m_memoryParameters.mPktTGap + 1)) * m_memoryParameters.mPktTSize;
            }
            else if (m_properties.recDataFormat == ProjectProperties.RecDataFormat.FAST)
            {
                // In FAST format CalculateMpSp has already multiplied by 4, so each index steps 8
                // bytes.
                return mpsp * 2;
            }
            return 0;
        }

        private int CalculateMpSp(int index)
        {
            int mpsp;
            if (m_properties.recDataFormat == default(ProjectProperties.RecDataFormat) || m_properties.recDataFormat == ProjectProperties.RecDataFormat.MIN_MAX)
            {
                // Offsets the index by the trigger position minus the pre-trigger count, then
                // wraps once by the ring size. For example, with trigger 100, pre 30 and ring
                // 1000, index 0 gives 70 and index 950 gives 1020 - 1000 = 20.
                mpsp = index + m_memoryParameters.mPktPTrg - m_memoryParameters.mssRAMPreAnz;
                if (mpsp < 0) mpsp += m_memoryParameters.mPktPAnz;
                else if (mpsp >= m_memoryParameters.mPktPAnz) mpsp -= m_memoryParameters.mPktPAnz;
            }
            else if (m_properties.recDataFormat == ProjectProperties.RecDataFormat.FAST)
            {
                mpsp = (index + m_memoryParameters.mPktPTrg - m_memoryParameters.mssRAMPreAnz) * 4;
                if (mpsp < 0) mpsp += m_memoryParameters.mPktPAnz * 4;
                else if (mpsp >= m_memoryParameters.mPktPAnz * 4) mpsp -= m_memoryParameters.mPktPAnz * 4;
            }
            else
            {
                mpsp = 0;
            }
            return mpsp;
        }

    }
}
