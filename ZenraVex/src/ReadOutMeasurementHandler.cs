/*
 * Declares a callback taking a measurement together with an MDIChild form.
 */
#region Using Directives

using ZenraVex.DataClasses;
using ZenraVex.ViewClasses;

#endregion

namespace ZenraVex
{
    public delegate void ReadOutMeasurementHandler(
        Measurement measurement, MDIChild childForm);
}
