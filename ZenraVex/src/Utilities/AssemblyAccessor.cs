using System.Reflection;

namespace ZenraVex.Utilities
{
    /// <summary>
    /// Gives attributes of the program's assembly.
    /// </summary>
    public static class AssemblyAccessor
    {
        /// <summary>
        /// The product name (AssemblyProductAttribute) of the program.
        /// </summary>
        public static string AssemblyProduct
        {
            get
            {
                Assembly assembly = typeof(AssemblyAccessor).Assembly;
                object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                    return "";
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }
    }
}
