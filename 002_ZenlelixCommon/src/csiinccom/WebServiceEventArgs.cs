using System;
using System.ComponentModel;

namespace Zenlelix.Common.csiinccom
{
    /// <summary>
    /// Completion arguments of the update service's asynchronous calls; Result holds the call's
    /// first return value.
    /// </summary>
    public partial class UpdateProductCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal UpdateProductCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public object Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return results[0];
            }
        }
    }

    public partial class CheckVersionCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal CheckVersionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public object Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return results[0];
            }
        }
    }

    public partial class UpdateReleaseCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal UpdateReleaseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public object Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return results[0];
            }
        }
    }
}
