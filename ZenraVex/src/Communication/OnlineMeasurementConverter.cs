using ZenraVex.DataClasses;

namespace ZenraVex.Communication
{
    /// <summary>
    /// Base of the online converters (SME, SMP, SM): each fills one measurement with the values
    /// arriving from its device.
    /// </summary>
    public abstract class OnlineMeasurementConverter
    {
        protected Measurement m_measurement;

        protected OnlineMeasurementConverter(int measureInterval)
        {
            m_measurement = new Measurement();
            m_measurement.short_name = "A";
            m_measurement.interval = measureInterval;
        }

        public Measurement measurement
        {
            get { return m_measurement; }
        }
    }
}
