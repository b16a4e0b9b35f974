// Stand-in for the host platform's kinds of activity trail entries: each kind is known by an id (a Guid), numbered
// here in the order the code names them; the product's ids are not in this tree.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public sealed class KnownActivityTypes
    {
        public static readonly KnownActivityTypes UpdateUnitCertificate = new KnownActivityTypes(1);
        public static readonly KnownActivityTypes NetworkLoaded = new KnownActivityTypes(2);
        public static readonly KnownActivityTypes NetworkSaved = new KnownActivityTypes(3);

        private KnownActivityTypes(int number)
        {
            Id = new Guid(number, 0, 0, new byte[8]);
        }

        public Guid Id { get; }

        public static implicit operator Guid(KnownActivityTypes activityType) => activityType.Id;

        public static readonly KnownActivityTypes ImageExported = new KnownActivityTypes(4);

        private static readonly System.Collections.Generic.Dictionary<Guid, ActivityTypeDescriptor> s_descriptors = new System.Collections.Generic.Dictionary<Guid, ActivityTypeDescriptor>();

        /// <summary>Makes a kind of activity known (a kind registered again replaces the former descriptor).</summary>
        public static void RegisterDescriptor(ActivityTypeDescriptor descriptor)
        {
            lock (s_descriptors)
            {
                s_descriptors[descriptor.Id] = descriptor;
            }
        }

        /// <summary>The descriptor of that kind of activity, or null when it is not known.</summary>
        public static ActivityTypeDescriptor FindDescriptor(Guid activityType)
        {
            lock (s_descriptors)
            {
                return s_descriptors.TryGetValue(activityType, out ActivityTypeDescriptor descriptor) ? descriptor : null;
            }
        }

        public static readonly KnownActivityTypes SequencePaused = new KnownActivityTypes(6);

        public static readonly KnownActivityTypes SequenceResumed = new KnownActivityTypes(7);
    }
}
