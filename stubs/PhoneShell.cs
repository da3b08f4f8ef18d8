// Stand-in for the phone's Microsoft.Phone.Shell.PhoneApplicationService: keeps the State bag and raises
// the lifecycle events, which the PhoneHost component (PhoneHost.cs) decides when to raise.
using System;
using System.Collections.Generic;

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; } = new PhoneApplicationService();

        /// <summary>
        /// A plain in-memory dictionary that is lost when the process ends, unlike the phone's
        /// State, which is kept across tombstoning.
        /// </summary>
        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal void OnLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void OnActivated(bool instancePreserved)
        {
            Activated?.Invoke(this, new ActivatedEventArgs(instancePreserved));
        }

        internal void OnDeactivated()
        {
            Deactivated?.Invoke(this, new DeactivatedEventArgs());
        }

        internal void OnClosing()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
        internal ActivatedEventArgs(bool instancePreserved)
        {
            IsApplicationInstancePreserved = instancePreserved;
        }

        public bool IsApplicationInstancePreserved { get; private set; }
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }
}
