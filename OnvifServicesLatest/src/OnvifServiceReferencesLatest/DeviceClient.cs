/*
 * Wraps a WCF client channel for the Device service contract and exposes a set of completion
 * events, one per device operation, that callers subscribe to for the outcome of asynchronous
 * calls. The constructors only forward their arguments to ClientBase, which builds the channel
 * from a named configuration entry, an address, or an explicit binding. Every event has
 * hand-written add and remove accessors that update that event's own delegate field with a
 * compare-and-swap retry loop instead of a lock, so concurrent subscriptions do not overwrite one
 * another. Because each event keeps a separate field, changing one event's handler list leaves the
 * others untouched.
 */
namespace OnvifServicesLatest.OnvifServiceReferencesLatest
{
    public partial class DeviceClient : System.ServiceModel.ClientBase<OnvifServicesLatest.OnvifServiceReferencesLatest.Device>, OnvifServicesLatest.OnvifServiceReferencesLatest.Device
    {

        /// <summary>
        /// Supplies no endpoint details, so whatever ClientBase resolves through its own
        /// parameterless setup decides where calls go.
        /// </summary>
        public DeviceClient()
        {
        }

        /// <summary>
        /// Passes the endpoint configuration name through unchanged; it selects which configured
        /// endpoint entry ClientBase builds the channel from.
        /// </summary>
        public DeviceClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Same as the named-endpoint form, but the string address replaces the address from that
        /// configuration entry while the rest of the entry still applies.
        /// </summary>
        public DeviceClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Takes a ready-made EndpointAddress instead of a string, so any Identity or Headers set
        /// on that object travel with the address.
        /// </summary>
        public DeviceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Needs no configuration entry at all: the binding and the address together fully describe
        /// the endpoint, which suits settings built in code.
        /// </summary>
        public DeviceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Handlers for this event are kept in nl, and both accessors change nl only through
        /// Interlocked.CompareExchange, so an add and a remove racing on different threads cannot
        /// drop each other's change.
        /// </summary>
        public event System.EventHandler<GetServicesCompletedEventArgs> GetServicesCompleted
        {
            add
            {
                // Takes one snapshot of nl before the loop; later passes reuse the value
                // CompareExchange hands back instead of reading the field again.
                System.EventHandler<GetServicesCompletedEventArgs> GetServicesCompleted2 = this.nl;
                System.EventHandler<GetServicesCompletedEventArgs> GetServicesCompleted3;
                // The loop ends once the exchange reports it found the snapshot still in place;
                // the condition compares through System.Object to test reference identity, because
                // delegate equality would treat two distinct lists with the same targets as equal
                // and could end the loop without a write.
                do
                {
                    // Records which list the new value is built from, so the exchange can check
                    // that nl still holds exactly that instance.
                    GetServicesCompleted3 = GetServicesCompleted2;
                    // Delegate.Combine builds a new list and leaves the old one intact, appending
                    // value at the end; with nl null the result is just value, and a null value
                    // returns the current list unchanged.
                    System.EventHandler<GetServicesCompletedEventArgs> value2 = (System.EventHandler<GetServicesCompletedEventArgs>)System.Delegate.Combine(GetServicesCompleted3, value);
                    // Writes value2 only if nl still equals the snapshot, and returns whatever nl
                    // held; trace: snapshot null, another thread stores H2 first, so the call
                    // returns H2, nothing is written, and the next pass computes Combine(H2,
                    // value).
                    GetServicesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetServicesCompletedEventArgs>>(ref this.nl, value2, GetServicesCompleted3);
                }
                while ((System.Object)GetServicesCompleted2 != (System.Object)GetServicesCompleted3);
            }
            // Mirrors add but uses Delegate.Remove; the same retry rule applies, so a handler
            // added concurrently by another thread survives this removal.
            remove
            {
                System.EventHandler<GetServicesCompletedEventArgs> GetServicesCompleted2 = this.nl;
                System.EventHandler<GetServicesCompletedEventArgs> GetServicesCompleted3;
                do
                {
                    GetServicesCompleted3 = GetServicesCompleted2;
                    // Delegate.Remove drops the last occurrence of value's invocation list; if
                    // value was never added, the list comes back unchanged and the exchange still
                    // succeeds, so removing an unknown handler leaves nl as it was.
                    System.EventHandler<GetServicesCompletedEventArgs> value2 = (System.EventHandler<GetServicesCompletedEventArgs>)System.Delegate.Remove(GetServicesCompleted3, value);
                    GetServicesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetServicesCompletedEventArgs>>(ref this.nl, value2, GetServicesCompleted3);
                }
                while ((System.Object)GetServicesCompleted2 != (System.Object)GetServicesCompleted3);
            }
        }

        /// <summary>
        /// Uses GetServiceCapabilitiesCompletedEventArgs3 as its argument type and stores handlers
        /// in nm, separate from nl, so subscribing here leaves GetServicesCompleted subscribers
        /// alone.
        /// </summary>
        public event System.EventHandler<GetServiceCapabilitiesCompletedEventArgs3> GetServiceCapabilitiesCompleted
        {
            add
            {
                System.EventHandler<GetServiceCapabilitiesCompletedEventArgs3> GetServiceCapabilitiesCompleted2 = this.nm;
                System.EventHandler<GetServiceCapabilitiesCompletedEventArgs3> GetServiceCapabilitiesCompleted3;
                do
                {
                    GetServiceCapabilitiesCompleted3 = GetServiceCapabilitiesCompleted2;
                    // Adding the same handler twice is allowed: Combine on [H] with H gives [H,
                    // H], and invoking that list calls H twice.
                    System.EventHandler<GetServiceCapabilitiesCompletedEventArgs3> value2 = (System.EventHandler<GetServiceCapabilitiesCompletedEventArgs3>)System.Delegate.Combine(GetServiceCapabilitiesCompleted3, value);
                    // A failed exchange costs only the discarded value2; the combined list is
                    // rebuilt from the newer snapshot on the next pass.
                    GetServiceCapabilitiesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetServiceCapabilitiesCompletedEventArgs3>>(ref this.nm, value2, GetServiceCapabilitiesCompleted3);
                }
                while ((System.Object)GetServiceCapabilitiesCompleted2 != (System.Object)GetServiceCapabilitiesCompleted3);
            }
            remove
            {
                System.EventHandler<GetServiceCapabilitiesCompletedEventArgs3> GetServiceCapabilitiesCompleted2 = this.nm;
                System.EventHandler<GetServiceCapabilitiesCompletedEventArgs3> GetServiceCapabilitiesCompleted3;
                do
                {
                    GetServiceCapabilitiesCompleted3 = GetServiceCapabilitiesCompleted2;
                    // Trace for duplicates: with nm holding [H, H], Remove(nm, H) returns [H]; a
                    // second removal is needed to clear both entries.
                    System.EventHandler<GetServiceCapabilitiesCompletedEventArgs3> value2 = (System.EventHandler<GetServiceCapabilitiesCompletedEventArgs3>)System.Delegate.Remove(GetServiceCapabilitiesCompleted3, value);
                    // When the last handler goes, Remove returns null and the exchange stores null
                    // into nm.
                    GetServiceCapabilitiesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetServiceCapabilitiesCompletedEventArgs3>>(ref this.nm, value2, GetServiceCapabilitiesCompleted3);
                }
                while ((System.Object)GetServiceCapabilitiesCompleted2 != (System.Object)GetServiceCapabilitiesCompleted3);
            }
        }

        /// <summary>
        /// Same lock-free pattern, with nn as the only field both accessors touch.
        /// </summary>
        public event System.EventHandler<GetDeviceInformationCompletedEventArgs> GetDeviceInformationCompleted
        {
            add
            {
                // Reading nn into a local gives the loop a stable value to combine from; the field
                // itself can change at any moment under another thread.
                System.EventHandler<GetDeviceInformationCompletedEventArgs> GetDeviceInformationCompleted2 = this.nn;
                System.EventHandler<GetDeviceInformationCompletedEventArgs> GetDeviceInformationCompleted3;
                // Without contention the body runs once: the snapshot equals nn, CompareExchange
                // writes value2 and returns the snapshot, and the identity test ends the loop.
                do
                {
                    GetDeviceInformationCompleted3 = GetDeviceInformationCompleted2;
                    System.EventHandler<GetDeviceInformationCompletedEventArgs> value2 = (System.EventHandler<GetDeviceInformationCompletedEventArgs>)System.Delegate.Combine(GetDeviceInformationCompleted3, value);
                    GetDeviceInformationCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetDeviceInformationCompletedEventArgs>>(ref this.nn, value2, GetDeviceInformationCompleted3);
                }
                while ((System.Object)GetDeviceInformationCompleted2 != (System.Object)GetDeviceInformationCompleted3);
            }
            remove
            {
                System.EventHandler<GetDeviceInformationCompletedEventArgs> GetDeviceInformationCompleted2 = this.nn;
                System.EventHandler<GetDeviceInformationCompletedEventArgs> GetDeviceInformationCompleted3;
                do
                {
                    GetDeviceInformationCompleted3 = GetDeviceInformationCompleted2;
                    // Remove matches by delegate equality, meaning same method and same target, so
                    // a handler must be removed with a delegate equal to the one added; a separate
                    // lambda with the same body is a different method and leaves nn as it was.
                    System.EventHandler<GetDeviceInformationCompletedEventArgs> value2 = (System.EventHandler<GetDeviceInformationCompletedEventArgs>)System.Delegate.Remove(GetDeviceInformationCompleted3, value);
                    GetDeviceInformationCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetDeviceInformationCompletedEventArgs>>(ref this.nn, value2, GetDeviceInformationCompleted3);
                }
                while ((System.Object)GetDeviceInformationCompleted2 != (System.Object)GetDeviceInformationCompleted3);
            }
        }

        /// <summary>
        /// Declared with the base AsyncCompletedEventArgs, so handlers get only Error, Cancelled
        /// and UserState from its arguments; handlers live in no.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemDateAndTimeCompleted
        {
            add
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemDateAndTimeCompleted2 = this.no;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemDateAndTimeCompleted3;
                do
                {
                    SetSystemDateAndTimeCompleted3 = SetSystemDateAndTimeCompleted2;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Combine(SetSystemDateAndTimeCompleted3, value);
                    // Two adders A and B racing on an empty no: both snapshot null, B's exchange
                    // wins and stores B, A's exchange returns B instead of null, so A retries and
                    // stores Combine(B, A), keeping both.
                    SetSystemDateAndTimeCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.no, value2, SetSystemDateAndTimeCompleted3);
                }
                while ((System.Object)SetSystemDateAndTimeCompleted2 != (System.Object)SetSystemDateAndTimeCompleted3);
            }
            remove
            {
                // The snapshot is read once; each failed exchange returns the current list, which
                // becomes the next pass's snapshot, so the loop needs no further field reads.
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemDateAndTimeCompleted2 = this.no;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemDateAndTimeCompleted3;
                do
                {
                    SetSystemDateAndTimeCompleted3 = SetSystemDateAndTimeCompleted2;
                    // Removal works on the snapshot copy; no itself is changed only if the
                    // exchange below succeeds.
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Remove(SetSystemDateAndTimeCompleted3, value);
                    SetSystemDateAndTimeCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.no, value2, SetSystemDateAndTimeCompleted3);
                }
                while ((System.Object)SetSystemDateAndTimeCompleted2 != (System.Object)SetSystemDateAndTimeCompleted3);
            }
        }

        /// <summary>
        /// Handlers for this event live in np and follow the same compare-and-swap scheme as the
        /// others.
        /// </summary>
        public event System.EventHandler<GetSystemDateAndTimeCompletedEventArgs> GetSystemDateAndTimeCompleted
        {
            add
            {
                System.EventHandler<GetSystemDateAndTimeCompletedEventArgs> GetSystemDateAndTimeCompleted2 = this.np;
                System.EventHandler<GetSystemDateAndTimeCompletedEventArgs> GetSystemDateAndTimeCompleted3;
                do
                {
                    GetSystemDateAndTimeCompleted3 = GetSystemDateAndTimeCompleted2;
                    // Delegates are immutable, so Combine returns a fresh list each time; any code
                    // that copied np earlier keeps the old set of handlers exactly as it was.
                    System.EventHandler<GetSystemDateAndTimeCompletedEventArgs> value2 = (System.EventHandler<GetSystemDateAndTimeCompletedEventArgs>)System.Delegate.Combine(GetSystemDateAndTimeCompleted3, value);
                    // The generic overload keeps the exchange typed as
                    // EventHandler<GetSystemDateAndTimeCompletedEventArgs>, so the returned value
                    // needs no cast back.
                    GetSystemDateAndTimeCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetSystemDateAndTimeCompletedEventArgs>>(ref this.np, value2, GetSystemDateAndTimeCompleted3);
                }
                while ((System.Object)GetSystemDateAndTimeCompleted2 != (System.Object)GetSystemDateAndTimeCompleted3);
            }
            remove
            {
                System.EventHandler<GetSystemDateAndTimeCompletedEventArgs> GetSystemDateAndTimeCompleted2 = this.np;
                System.EventHandler<GetSystemDateAndTimeCompletedEventArgs> GetSystemDateAndTimeCompleted3;
                do
                {
                    GetSystemDateAndTimeCompleted3 = GetSystemDateAndTimeCompleted2;
                    // Remove with a null value returns the current list, so the loop exchanges np
                    // with itself and exits after one pass.
                    System.EventHandler<GetSystemDateAndTimeCompletedEventArgs> value2 = (System.EventHandler<GetSystemDateAndTimeCompletedEventArgs>)System.Delegate.Remove(GetSystemDateAndTimeCompleted3, value);
                    GetSystemDateAndTimeCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetSystemDateAndTimeCompletedEventArgs>>(ref this.np, value2, GetSystemDateAndTimeCompleted3);
                }
                while ((System.Object)GetSystemDateAndTimeCompleted2 != (System.Object)GetSystemDateAndTimeCompleted3);
            }
        }

        /// <summary>
        /// Uses the base AsyncCompletedEventArgs, with no result value in the arguments; handlers
        /// live in nq.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemFactoryDefaultCompleted
        {
            add
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemFactoryDefaultCompleted2 = this.nq;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemFactoryDefaultCompleted3;
                // The loop has no retry limit; it repeats only while other threads keep changing
                // nq between the snapshot and the exchange, and each failed pass means some other
                // thread's change succeeded.
                do
                {
                    SetSystemFactoryDefaultCompleted3 = SetSystemFactoryDefaultCompleted2;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Combine(SetSystemFactoryDefaultCompleted3, value);
                    SetSystemFactoryDefaultCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.nq, value2, SetSystemFactoryDefaultCompleted3);
                }
                while ((System.Object)SetSystemFactoryDefaultCompleted2 != (System.Object)SetSystemFactoryDefaultCompleted3);
            }
            remove
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemFactoryDefaultCompleted2 = this.nq;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemFactoryDefaultCompleted3;
                do
                {
                    SetSystemFactoryDefaultCompleted3 = SetSystemFactoryDefaultCompleted2;
                    // If value is itself a combined list [A, B] and nq holds [A, B, C], Remove
                    // takes out that contiguous A, B run and leaves [C]; if A and B are not
                    // adjacent in nq, nothing is removed.
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Remove(SetSystemFactoryDefaultCompleted3, value);
                    SetSystemFactoryDefaultCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.nq, value2, SetSystemFactoryDefaultCompleted3);
                }
                while ((System.Object)SetSystemFactoryDefaultCompleted2 != (System.Object)SetSystemFactoryDefaultCompleted3);
            }
        }

        /// <summary>
        /// Handlers for this event live in nr.
        /// </summary>
        public event System.EventHandler<UpgradeSystemFirmwareCompletedEventArgs> UpgradeSystemFirmwareCompleted
        {
            add
            {
                System.EventHandler<UpgradeSystemFirmwareCompletedEventArgs> UpgradeSystemFirmwareCompleted2 = this.nr;
                System.EventHandler<UpgradeSystemFirmwareCompletedEventArgs> UpgradeSystemFirmwareCompleted3;
                do
                {
                    UpgradeSystemFirmwareCompleted3 = UpgradeSystemFirmwareCompleted2;
                    // Order is kept: Combine appends value after the existing entries, so handlers
                    // run in the order they were added.
                    System.EventHandler<UpgradeSystemFirmwareCompletedEventArgs> value2 = (System.EventHandler<UpgradeSystemFirmwareCompletedEventArgs>)System.Delegate.Combine(UpgradeSystemFirmwareCompleted3, value);
                    // The exchange is atomic, so any reader of nr sees either the whole old list
                    // or the whole new one.
                    UpgradeSystemFirmwareCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<UpgradeSystemFirmwareCompletedEventArgs>>(ref this.nr, value2, UpgradeSystemFirmwareCompleted3);
                }
                while ((System.Object)UpgradeSystemFirmwareCompleted2 != (System.Object)UpgradeSystemFirmwareCompleted3);
            }
            remove
            {
                System.EventHandler<UpgradeSystemFirmwareCompletedEventArgs> UpgradeSystemFirmwareCompleted2 = this.nr;
                System.EventHandler<UpgradeSystemFirmwareCompletedEventArgs> UpgradeSystemFirmwareCompleted3;
                do
                {
                    UpgradeSystemFirmwareCompleted3 = UpgradeSystemFirmwareCompleted2;
                    // Removing from a one-entry list that holds a different handler returns that
                    // list unchanged, so nr keeps its subscriber.
                    System.EventHandler<UpgradeSystemFirmwareCompletedEventArgs> value2 = (System.EventHandler<UpgradeSystemFirmwareCompletedEventArgs>)System.Delegate.Remove(UpgradeSystemFirmwareCompleted3, value);
                    UpgradeSystemFirmwareCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<UpgradeSystemFirmwareCompletedEventArgs>>(ref this.nr, value2, UpgradeSystemFirmwareCompleted3);
                }
                while ((System.Object)UpgradeSystemFirmwareCompleted2 != (System.Object)UpgradeSystemFirmwareCompleted3);
            }
        }

        /// <summary>
        /// Handlers for this event live in ns.
        /// </summary>
        public event System.EventHandler<SystemRebootCompletedEventArgs> SystemRebootCompleted
        {
            add
            {
                System.EventHandler<SystemRebootCompletedEventArgs> SystemRebootCompleted2 = this.ns;
                System.EventHandler<SystemRebootCompletedEventArgs> SystemRebootCompleted3;
                do
                {
                    SystemRebootCompleted3 = SystemRebootCompleted2;
                    System.EventHandler<SystemRebootCompletedEventArgs> value2 = (System.EventHandler<SystemRebootCompletedEventArgs>)System.Delegate.Combine(SystemRebootCompleted3, value);
                    // Success is judged by reference: only the exact snapshot instance in ns lets
                    // value2 be written.
                    SystemRebootCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<SystemRebootCompletedEventArgs>>(ref this.ns, value2, SystemRebootCompleted3);
                }
                while ((System.Object)SystemRebootCompleted2 != (System.Object)SystemRebootCompleted3);
            }
            remove
            {
                System.EventHandler<SystemRebootCompletedEventArgs> SystemRebootCompleted2 = this.ns;
                System.EventHandler<SystemRebootCompletedEventArgs> SystemRebootCompleted3;
                do
                {
                    SystemRebootCompleted3 = SystemRebootCompleted2;
                    System.EventHandler<SystemRebootCompletedEventArgs> value2 = (System.EventHandler<SystemRebootCompletedEventArgs>)System.Delegate.Remove(SystemRebootCompleted3, value);
                    // If another thread adds H2 while this one removes H1 from [H1], the exchange
                    // finds [H1, H2] instead of [H1] and returns it; the retry computes
                    // Remove([H1, H2], H1) = [H2], so the new subscriber is kept.
                    SystemRebootCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<SystemRebootCompletedEventArgs>>(ref this.ns, value2, SystemRebootCompleted3);
                }
                while ((System.Object)SystemRebootCompleted2 != (System.Object)SystemRebootCompleted3);
            }
        }

        /// <summary>
        /// Uses the base AsyncCompletedEventArgs; handlers live in nt.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RestoreSystemCompleted
        {
            add
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RestoreSystemCompleted2 = this.nt;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RestoreSystemCompleted3;
                // A do-while is used so that the first Combine and exchange always run; the exit
                // test only makes sense after an exchange has returned a value.
                do
                {
                    RestoreSystemCompleted3 = RestoreSystemCompleted2;
                    // With nt null and value H, Combine returns H itself rather than a wrapper
                    // list.
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Combine(RestoreSystemCompleted3, value);
                    RestoreSystemCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.nt, value2, RestoreSystemCompleted3);
                }
                while ((System.Object)RestoreSystemCompleted2 != (System.Object)RestoreSystemCompleted3);
            }
            remove
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RestoreSystemCompleted2 = this.nt;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RestoreSystemCompleted3;
                do
                {
                    RestoreSystemCompleted3 = RestoreSystemCompleted2;
                    // Removing H from a list holding only H yields null, which the exchange writes
                    // into nt.
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Remove(RestoreSystemCompleted3, value);
                    RestoreSystemCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.nt, value2, RestoreSystemCompleted3);
                }
                while ((System.Object)RestoreSystemCompleted2 != (System.Object)RestoreSystemCompleted3);
            }
        }

        /// <summary>
        /// Handlers for this event live in nu.
        /// </summary>
        public event System.EventHandler<GetSystemBackupCompletedEventArgs> GetSystemBackupCompleted
        {
            add
            {
                System.EventHandler<GetSystemBackupCompletedEventArgs> GetSystemBackupCompleted2 = this.nu;
                System.EventHandler<GetSystemBackupCompletedEventArgs> GetSystemBackupCompleted3;
                do
                {
                    GetSystemBackupCompleted3 = GetSystemBackupCompleted2;
                    // Trace: nu holds [A, B]; adding C builds a new three-entry list [A, B, C],
                    // while the [A, B] object itself stays unchanged for anyone still holding it.
                    System.EventHandler<GetSystemBackupCompletedEventArgs> value2 = (System.EventHandler<GetSystemBackupCompletedEventArgs>)System.Delegate.Combine(GetSystemBackupCompleted3, value);
                    GetSystemBackupCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetSystemBackupCompletedEventArgs>>(ref this.nu, value2, GetSystemBackupCompleted3);
                }
                while ((System.Object)GetSystemBackupCompleted2 != (System.Object)GetSystemBackupCompleted3);
            }
            remove
            {
                System.EventHandler<GetSystemBackupCompletedEventArgs> GetSystemBackupCompleted2 = this.nu;
                System.EventHandler<GetSystemBackupCompletedEventArgs> GetSystemBackupCompleted3;
                do
                {
                    GetSystemBackupCompleted3 = GetSystemBackupCompleted2;
                    System.EventHandler<GetSystemBackupCompletedEventArgs> value2 = (System.EventHandler<GetSystemBackupCompletedEventArgs>)System.Delegate.Remove(GetSystemBackupCompleted3, value);
                    // On success the returned value equals the snapshot and the loop stops; on
                    // failure it is the newer list and becomes the next snapshot.
                    GetSystemBackupCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetSystemBackupCompletedEventArgs>>(ref this.nu, value2, GetSystemBackupCompleted3);
                }
                while ((System.Object)GetSystemBackupCompleted2 != (System.Object)GetSystemBackupCompleted3);
            }
        }

        /// <summary>
        /// Handlers for this event live in nv.
        /// </summary>
        public event System.EventHandler<GetSystemLogCompletedEventArgs> GetSystemLogCompleted
        {
            add
            {
                System.EventHandler<GetSystemLogCompletedEventArgs> GetSystemLogCompleted2 = this.nv;
                System.EventHandler<GetSystemLogCompletedEventArgs> GetSystemLogCompleted3;
                do
                {
                    GetSystemLogCompleted3 = GetSystemLogCompleted2;
                    // Subscribing a null handler produces value2 equal to the snapshot, so the
                    // exchange rewrites nv with the same list.
                    System.EventHandler<GetSystemLogCompletedEventArgs> value2 = (System.EventHandler<GetSystemLogCompletedEventArgs>)System.Delegate.Combine(GetSystemLogCompleted3, value);
                    GetSystemLogCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetSystemLogCompletedEventArgs>>(ref this.nv, value2, GetSystemLogCompleted3);
                }
                while ((System.Object)GetSystemLogCompleted2 != (System.Object)GetSystemLogCompleted3);
            }
            remove
            {
                System.EventHandler<GetSystemLogCompletedEventArgs> GetSystemLogCompleted2 = this.nv;
                System.EventHandler<GetSystemLogCompletedEventArgs> GetSystemLogCompleted3;
                do
                {
                    GetSystemLogCompleted3 = GetSystemLogCompleted2;
                    // Remove takes the last matching entry, not the first: [H, K, H] minus H
                    // becomes [H, K].
                    System.EventHandler<GetSystemLogCompletedEventArgs> value2 = (System.EventHandler<GetSystemLogCompletedEventArgs>)System.Delegate.Remove(GetSystemLogCompleted3, value);
                    GetSystemLogCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetSystemLogCompletedEventArgs>>(ref this.nv, value2, GetSystemLogCompleted3);
                }
                while ((System.Object)GetSystemLogCompleted2 != (System.Object)GetSystemLogCompleted3);
            }
        }

        /// <summary>
        /// Handlers for this event live in nw; the accessors share no state with any other event.
        /// </summary>
        public event System.EventHandler<GetSystemSupportInformationCompletedEventArgs> GetSystemSupportInformationCompleted
        {
            add
            {
                System.EventHandler<GetSystemSupportInformationCompletedEventArgs> GetSystemSupportInformationCompleted2 = this.nw;
                System.EventHandler<GetSystemSupportInformationCompletedEventArgs> GetSystemSupportInformationCompleted3;
                do
                {
                    GetSystemSupportInformationCompleted3 = GetSystemSupportInformationCompleted2;
                    System.EventHandler<GetSystemSupportInformationCompletedEventArgs> value2 = (System.EventHandler<GetSystemSupportInformationCompletedEventArgs>)System.Delegate.Combine(GetSystemSupportInformationCompleted3, value);
                    // Between the snapshot and this call another thread may have replaced nw; in
                    // that case value2 was built from stale data and is thrown away rather than
                    // stored.
                    GetSystemSupportInformationCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetSystemSupportInformationCompletedEventArgs>>(ref this.nw, value2, GetSystemSupportInformationCompleted3);
                }
                while ((System.Object)GetSystemSupportInformationCompleted2 != (System.Object)GetSystemSupportInformationCompleted3);
            }
            remove
            {
                System.EventHandler<GetSystemSupportInformationCompletedEventArgs> GetSystemSupportInformationCompleted2 = this.nw;
                System.EventHandler<GetSystemSupportInformationCompletedEventArgs> GetSystemSupportInformationCompleted3;
                do
                {
                    GetSystemSupportInformationCompleted3 = GetSystemSupportInformationCompleted2;
                    // Removing from a null list returns null, so unsubscribing before any
                    // subscription leaves nw null after one pass.
                    System.EventHandler<GetSystemSupportInformationCompletedEventArgs> value2 = (System.EventHandler<GetSystemSupportInformationCompletedEventArgs>)System.Delegate.Remove(GetSystemSupportInformationCompleted3, value);
                    GetSystemSupportInformationCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetSystemSupportInformationCompletedEventArgs>>(ref this.nw, value2, GetSystemSupportInformationCompleted3);
                }
                while ((System.Object)GetSystemSupportInformationCompleted2 != (System.Object)GetSystemSupportInformationCompleted3);
            }
        }

        /// <summary>
        /// Handlers for this event live in nx.
        /// </summary>
        public event System.EventHandler<GetScopesCompletedEventArgs> GetScopesCompleted
        {
            add
            {
                System.EventHandler<GetScopesCompletedEventArgs> GetScopesCompleted2 = this.nx;
                System.EventHandler<GetScopesCompletedEventArgs> GetScopesCompleted3;
                do
                {
                    GetScopesCompleted3 = GetScopesCompleted2;
                    // Combine requires both delegates to be of the same type; the generic event
                    // type guarantees that here, and the cast restores the specific handler type
                    // from the Delegate result.
                    System.EventHandler<GetScopesCompletedEventArgs> value2 = (System.EventHandler<GetScopesCompletedEventArgs>)System.Delegate.Combine(GetScopesCompleted3, value);
                    GetScopesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetScopesCompletedEventArgs>>(ref this.nx, value2, GetScopesCompleted3);
                }
                while ((System.Object)GetScopesCompleted2 != (System.Object)GetScopesCompleted3);
            }
            remove
            {
                System.EventHandler<GetScopesCompletedEventArgs> GetScopesCompleted2 = this.nx;
                System.EventHandler<GetScopesCompletedEventArgs> GetScopesCompleted3;
                do
                {
                    GetScopesCompleted3 = GetScopesCompleted2;
                    // The removal result is cast back to
                    // EventHandler<GetScopesCompletedEventArgs>; a null result passes through the
                    // cast as null.
                    System.EventHandler<GetScopesCompletedEventArgs> value2 = (System.EventHandler<GetScopesCompletedEventArgs>)System.Delegate.Remove(GetScopesCompleted3, value);
                    GetScopesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetScopesCompletedEventArgs>>(ref this.nx, value2, GetScopesCompleted3);
                }
                while ((System.Object)GetScopesCompleted2 != (System.Object)GetScopesCompleted3);
            }
        }

        /// <summary>
        /// Uses the base AsyncCompletedEventArgs; handlers live in ny, separate from the other
        /// scope events.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetScopesCompleted
        {
            add
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetScopesCompleted2 = this.ny;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetScopesCompleted3;
                do
                {
                    SetScopesCompleted3 = SetScopesCompleted2;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Combine(SetScopesCompleted3, value);
                    // Three adders racing on ny each retry until their own exchange lands, so the
                    // final list holds all three handlers, in whatever order the exchanges
                    // succeeded.
                    SetScopesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.ny, value2, SetScopesCompleted3);
                }
                while ((System.Object)SetScopesCompleted2 != (System.Object)SetScopesCompleted3);
            }
            remove
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetScopesCompleted2 = this.ny;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetScopesCompleted3;
                do
                {
                    SetScopesCompleted3 = SetScopesCompleted2;
                    // The removal only changes ny if the exchange below finds the snapshot still
                    // in place.
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Remove(SetScopesCompleted3, value);
                    SetScopesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.ny, value2, SetScopesCompleted3);
                }
                while ((System.Object)SetScopesCompleted2 != (System.Object)SetScopesCompleted3);
            }
        }

        /// <summary>
        /// Uses the base AsyncCompletedEventArgs; handlers live in nz.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddScopesCompleted
        {
            add
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddScopesCompleted2 = this.nz;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddScopesCompleted3;
                do
                {
                    AddScopesCompleted3 = AddScopesCompleted2;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Combine(AddScopesCompleted3, value);
                    // The variable receiving the result doubles as the next snapshot, which lets
                    // the loop continue without another read of nz.
                    AddScopesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.nz, value2, AddScopesCompleted3);
                }
                while ((System.Object)AddScopesCompleted2 != (System.Object)AddScopesCompleted3);
            }
            remove
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddScopesCompleted2 = this.nz;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddScopesCompleted3;
                do
                {
                    AddScopesCompleted3 = AddScopesCompleted2;
                    // Removing a handler that appears in no entry of nz returns the same instance,
                    // so the exchange sees its snapshot and the loop ends at once.
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Remove(AddScopesCompleted3, value);
                    AddScopesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.nz, value2, AddScopesCompleted3);
                }
                while ((System.Object)AddScopesCompleted2 != (System.Object)AddScopesCompleted3);
            }
        }

        /// <summary>
        /// Unlike the set and add scope events, this one carries RemoveScopesCompletedEventArgs;
        /// handlers live in oa.
        /// </summary>
        public event System.EventHandler<RemoveScopesCompletedEventArgs> RemoveScopesCompleted
        {
            add
            {
                System.EventHandler<RemoveScopesCompletedEventArgs> RemoveScopesCompleted2 = this.oa;
                System.EventHandler<RemoveScopesCompletedEventArgs> RemoveScopesCompleted3;
                do
                {
                    RemoveScopesCompleted3 = RemoveScopesCompleted2;
                    System.EventHandler<RemoveScopesCompletedEventArgs> value2 = (System.EventHandler<RemoveScopesCompletedEventArgs>)System.Delegate.Combine(RemoveScopesCompleted3, value);
                    // Trace with a delayed thread: snapshot [A], another thread removes A so oa
                    // becomes null, this exchange then finds null, returns it, and the retry
                    // stores Combine(null, value) = value.
                    RemoveScopesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<RemoveScopesCompletedEventArgs>>(ref this.oa, value2, RemoveScopesCompleted3);
                }
                while ((System.Object)RemoveScopesCompleted2 != (System.Object)RemoveScopesCompleted3);
            }
            remove
            {
                System.EventHandler<RemoveScopesCompletedEventArgs> RemoveScopesCompleted2 = this.oa;
                System.EventHandler<RemoveScopesCompletedEventArgs> RemoveScopesCompleted3;
                do
                {
                    RemoveScopesCompleted3 = RemoveScopesCompleted2;
                    // Removal after the list was emptied elsewhere: Remove(null, value) is null,
                    // and the exchange stores null again.
                    System.EventHandler<RemoveScopesCompletedEventArgs> value2 = (System.EventHandler<RemoveScopesCompletedEventArgs>)System.Delegate.Remove(RemoveScopesCompleted3, value);
                    RemoveScopesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<RemoveScopesCompletedEventArgs>>(ref this.oa, value2, RemoveScopesCompleted3);
                }
                while ((System.Object)RemoveScopesCompleted2 != (System.Object)RemoveScopesCompleted3);
            }
        }

        /// <summary>
        /// Handlers for this event live in ob.
        /// </summary>
        public event System.EventHandler<GetDiscoveryModeCompletedEventArgs> GetDiscoveryModeCompleted
        {
            add
            {
                System.EventHandler<GetDiscoveryModeCompletedEventArgs> GetDiscoveryModeCompleted2 = this.ob;
                System.EventHandler<GetDiscoveryModeCompletedEventArgs> GetDiscoveryModeCompleted3;
                do
                {
                    GetDiscoveryModeCompleted3 = GetDiscoveryModeCompleted2;
                    System.EventHandler<GetDiscoveryModeCompletedEventArgs> value2 = (System.EventHandler<GetDiscoveryModeCompletedEventArgs>)System.Delegate.Combine(GetDiscoveryModeCompleted3, value);
                    // Compare-and-swap keeps the add lock-free; no thread blocks waiting for
                    // another to finish.
                    GetDiscoveryModeCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetDiscoveryModeCompletedEventArgs>>(ref this.ob, value2, GetDiscoveryModeCompleted3);
                }
                while ((System.Object)GetDiscoveryModeCompleted2 != (System.Object)GetDiscoveryModeCompleted3);
            }
            remove
            {
                System.EventHandler<GetDiscoveryModeCompletedEventArgs> GetDiscoveryModeCompleted2 = this.ob;
                System.EventHandler<GetDiscoveryModeCompletedEventArgs> GetDiscoveryModeCompleted3;
                do
                {
                    GetDiscoveryModeCompleted3 = GetDiscoveryModeCompleted2;
                    // A removed handler stays callable by any code that copied ob before the
                    // removal, because the old list object is not altered.
                    System.EventHandler<GetDiscoveryModeCompletedEventArgs> value2 = (System.EventHandler<GetDiscoveryModeCompletedEventArgs>)System.Delegate.Remove(GetDiscoveryModeCompleted3, value);
                    GetDiscoveryModeCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetDiscoveryModeCompletedEventArgs>>(ref this.ob, value2, GetDiscoveryModeCompleted3);
                }
                while ((System.Object)GetDiscoveryModeCompleted2 != (System.Object)GetDiscoveryModeCompleted3);
            }
        }

        /// <summary>
        /// Uses the base AsyncCompletedEventArgs; handlers live in oc.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDiscoveryModeCompleted
        {
            add
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDiscoveryModeCompleted2 = this.oc;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDiscoveryModeCompleted3;
                do
                {
                    SetDiscoveryModeCompleted3 = SetDiscoveryModeCompleted2;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Combine(SetDiscoveryModeCompleted3, value);
                    // The exchange compares oc with the snapshot by reference, matching the
                    // System.Object comparison in the loop condition.
                    SetDiscoveryModeCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.oc, value2, SetDiscoveryModeCompleted3);
                }
                while ((System.Object)SetDiscoveryModeCompleted2 != (System.Object)SetDiscoveryModeCompleted3);
            }
            remove
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDiscoveryModeCompleted2 = this.oc;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDiscoveryModeCompleted3;
                do
                {
                    SetDiscoveryModeCompleted3 = SetDiscoveryModeCompleted2;
                    // Removal mirrors the add loop over oc; a concurrent add forces a retry that
                    // keeps the newly added handler.
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Remove(SetDiscoveryModeCompleted3, value);
                    SetDiscoveryModeCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.oc, value2, SetDiscoveryModeCompleted3);
                }
                while ((System.Object)SetDiscoveryModeCompleted2 != (System.Object)SetDiscoveryModeCompleted3);
            }
        }

        /// <summary>
        /// Handlers for this event live in od.
        /// </summary>
        public event System.EventHandler<GetRemoteDiscoveryModeCompletedEventArgs> GetRemoteDiscoveryModeCompleted
        {
            add
            {
                System.EventHandler<GetRemoteDiscoveryModeCompletedEventArgs> GetRemoteDiscoveryModeCompleted2 = this.od;
                System.EventHandler<GetRemoteDiscoveryModeCompletedEventArgs> GetRemoteDiscoveryModeCompleted3;
                do
                {
                    GetRemoteDiscoveryModeCompleted3 = GetRemoteDiscoveryModeCompleted2;
                    System.EventHandler<GetRemoteDiscoveryModeCompletedEventArgs> value2 = (System.EventHandler<GetRemoteDiscoveryModeCompletedEventArgs>)System.Delegate.Combine(GetRemoteDiscoveryModeCompleted3, value);
                    // On the first pass the snapshot is whatever od held when the accessor began;
                    // every further pass uses the list the failed exchange returned.
                    GetRemoteDiscoveryModeCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetRemoteDiscoveryModeCompletedEventArgs>>(ref this.od, value2, GetRemoteDiscoveryModeCompleted3);
                }
                while ((System.Object)GetRemoteDiscoveryModeCompleted2 != (System.Object)GetRemoteDiscoveryModeCompleted3);
            }
            remove
            {
                System.EventHandler<GetRemoteDiscoveryModeCompletedEventArgs> GetRemoteDiscoveryModeCompleted2 = this.od;
                System.EventHandler<GetRemoteDiscoveryModeCompletedEventArgs> GetRemoteDiscoveryModeCompleted3;
                do
                {
                    GetRemoteDiscoveryModeCompleted3 = GetRemoteDiscoveryModeCompleted2;
                    // Removing a handler added twice leaves one copy in od; each unsubscription
                    // takes out exactly one occurrence.
                    System.EventHandler<GetRemoteDiscoveryModeCompletedEventArgs> value2 = (System.EventHandler<GetRemoteDiscoveryModeCompletedEventArgs>)System.Delegate.Remove(GetRemoteDiscoveryModeCompleted3, value);
                    GetRemoteDiscoveryModeCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetRemoteDiscoveryModeCompletedEventArgs>>(ref this.od, value2, GetRemoteDiscoveryModeCompleted3);
                }
                while ((System.Object)GetRemoteDiscoveryModeCompleted2 != (System.Object)GetRemoteDiscoveryModeCompleted3);
            }
        }

        /// <summary>
        /// Uses the base AsyncCompletedEventArgs; handlers live in oe.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetRemoteDiscoveryModeCompleted
        {
            add
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetRemoteDiscoveryModeCompleted2 = this.oe;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetRemoteDiscoveryModeCompleted3;
                do
                {
                    SetRemoteDiscoveryModeCompleted3 = SetRemoteDiscoveryModeCompleted2;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Combine(SetRemoteDiscoveryModeCompleted3, value);
                    // If oe holds [A] and value is B, value2 is [A, B] and is stored only if oe
                    // still holds that same [A] instance.
                    SetRemoteDiscoveryModeCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.oe, value2, SetRemoteDiscoveryModeCompleted3);
                }
                while ((System.Object)SetRemoteDiscoveryModeCompleted2 != (System.Object)SetRemoteDiscoveryModeCompleted3);
            }
            remove
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetRemoteDiscoveryModeCompleted2 = this.oe;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetRemoteDiscoveryModeCompleted3;
                do
                {
                    SetRemoteDiscoveryModeCompleted3 = SetRemoteDiscoveryModeCompleted2;
                    // If oe holds [A, B] and value is A, value2 is the single delegate B rather
                    // than a one-entry list wrapper.
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Remove(SetRemoteDiscoveryModeCompleted3, value);
                    SetRemoteDiscoveryModeCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.oe, value2, SetRemoteDiscoveryModeCompleted3);
                }
                while ((System.Object)SetRemoteDiscoveryModeCompleted2 != (System.Object)SetRemoteDiscoveryModeCompleted3);
            }
        }

        /// <summary>
        /// Handlers for this event live in of.
        /// </summary>
        public event System.EventHandler<GetDPAddressesCompletedEventArgs> GetDPAddressesCompleted
        {
            add
            {
                System.EventHandler<GetDPAddressesCompletedEventArgs> GetDPAddressesCompleted2 = this.of;
                System.EventHandler<GetDPAddressesCompletedEventArgs> GetDPAddressesCompleted3;
                do
                {
                    GetDPAddressesCompleted3 = GetDPAddressesCompleted2;
                    System.EventHandler<GetDPAddressesCompletedEventArgs> value2 = (System.EventHandler<GetDPAddressesCompletedEventArgs>)System.Delegate.Combine(GetDPAddressesCompleted3, value);
                    // Each failed pass rebuilds value2 from the list returned here, so the stored
                    // result always extends the latest list rather than an outdated one.
                    GetDPAddressesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetDPAddressesCompletedEventArgs>>(ref this.of, value2, GetDPAddressesCompleted3);
                }
                while ((System.Object)GetDPAddressesCompleted2 != (System.Object)GetDPAddressesCompleted3);
            }
            remove
            {
                System.EventHandler<GetDPAddressesCompletedEventArgs> GetDPAddressesCompleted2 = this.of;
                System.EventHandler<GetDPAddressesCompletedEventArgs> GetDPAddressesCompleted3;
                do
                {
                    GetDPAddressesCompleted3 = GetDPAddressesCompleted2;
                    // Unsubscribing during a burst of subscriptions may take several passes, but
                    // each pass recomputes the removal against the newest of.
                    System.EventHandler<GetDPAddressesCompletedEventArgs> value2 = (System.EventHandler<GetDPAddressesCompletedEventArgs>)System.Delegate.Remove(GetDPAddressesCompleted3, value);
                    GetDPAddressesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<GetDPAddressesCompletedEventArgs>>(ref this.of, value2, GetDPAddressesCompleted3);
                }
                while ((System.Object)GetDPAddressesCompleted2 != (System.Object)GetDPAddressesCompleted3);
            }
        }

        /// <summary>
        /// Uses the base AsyncCompletedEventArgs; handlers live in og.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDPAddressesCompleted
        {
            add
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDPAddressesCompleted2 = this.og;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDPAddressesCompleted3;
                do
                {
                    SetDPAddressesCompleted3 = SetDPAddressesCompleted2;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Combine(SetDPAddressesCompleted3, value);
                    // Adding H to og holding [A, B] stores [A, B, H] once no other thread has
                    // changed og since the snapshot.
                    SetDPAddressesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.og, value2, SetDPAddressesCompleted3);
                }
                while ((System.Object)SetDPAddressesCompleted2 != (System.Object)SetDPAddressesCompleted3);
            }
            remove
            {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDPAddressesCompleted2 = this.og;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDPAddressesCompleted3;
                do
                {
                    SetDPAddressesCompleted3 = SetDPAddressesCompleted2;
                    // Removing B from [A, B, H] in og stores [A, H], keeping the remaining
                    // handlers in their original order.
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> value2 = (System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)System.Delegate.Remove(SetDPAddressesCompleted3, value);
                    SetDPAddressesCompleted2 = System.Threading.Interlocked.CompareExchange<System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>>(ref this.og, value2, SetDPAddressesCompleted3);
                }
                while ((System.Object)SetDPAddressesCompleted2 != (System.Object)SetDPAddressesCompleted3);
            }
        }
    }
}
