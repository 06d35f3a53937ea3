/*
 * Each method forwards unchanged to TraceInformation or TraceWarning, so output reaches whichever
 * trace listeners the process has registered.
 */
namespace ZENLELIX.Core.Tracing
{
    /// <summary>
    /// The products' trace lines, written through System.Diagnostics.Trace.
    /// </summary>
    public static class Trace
    {
        public static void WriteInfo(string message)
        {
            System.Diagnostics.Trace.TraceInformation(message);
        }

        /// <summary>
        /// TraceInformation fills the placeholders in format from args by string.Format rules.
        /// </summary>
        public static void WriteInfo(string format, params object[] args)
        {
            System.Diagnostics.Trace.TraceInformation(format, args);
        }

        public static void WriteWarning(string message)
        {
            System.Diagnostics.Trace.TraceWarning(message);
        }
    }
}
