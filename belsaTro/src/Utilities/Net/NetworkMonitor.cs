/*
 * Tracks network availability through one process-wide instance. The instance subscribes to
 * NetworkChange when it is created and raises ConnectionStateChanged only when the state actually
 * flips.
 */
using System;
using System.Net.NetworkInformation;
using Vellalor.belsaTro.Utilities.Events;

namespace Vellalor.belsaTro.Utilities.Net
{
    public enum NetworkConnectionStates
    {
        Disconnected,
        Connected
    }

    /// <summary>
    /// Tells whether a network is available, and when that changes.
    /// </summary>
    public class NetworkMonitor
    {
        private NetworkConnectionStates _State;

        private NetworkMonitor()
        {
            // The starting state comes from the current availability, so the first notice is
            // compared against it.
            _State = IsConnected() ? NetworkConnectionStates.Connected : NetworkConnectionStates.Disconnected;
            NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
        }

        /// <summary>
        /// Created once when the type is first used; its NetworkChange subscription is never
        /// removed.
        /// </summary>
        public static NetworkMonitor Default { get; } = new NetworkMonitor();

        public event EventHandler<ValueChangedEventArgs<NetworkConnectionStates>> ConnectionStateChanged;

        public bool IsConnected()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        private void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            var oldState = _State;
            _State = e.IsAvailable ? NetworkConnectionStates.Connected : NetworkConnectionStates.Disconnected;
            // Repeated notices of the same availability raise nothing; a change from Connected to
            // Disconnected raises the event once, with both states.
            if (oldState != _State)
                ConnectionStateChanged?.Invoke(this, new ValueChangedEventArgs<NetworkConnectionStates>(oldState, _State));
        }
    }
}
