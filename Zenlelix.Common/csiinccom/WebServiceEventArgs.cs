/*
 * Each constructor only hands the error, the cancel flag and the caller's state to
 * AsyncCompletedEventArgs, so handlers read them back through Error, Cancelled and UserState;
 * being internal, these constructors can be called only from within this assembly.
 */
using System;
using System.ComponentModel;

namespace Zenlelix.Common.csiinccom
{
    /// <summary>
    /// Completion arguments of the update service's asynchronous calls.
    /// </summary>
    public partial class UpdateProductCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal UpdateProductCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) { }
    }

    public partial class CheckVersionCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal CheckVersionCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) { }
    }

    public partial class UpdateReleaseCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal UpdateReleaseCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState) { }
    }
}
