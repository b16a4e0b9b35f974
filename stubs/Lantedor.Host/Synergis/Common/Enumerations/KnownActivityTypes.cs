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

        public static readonly KnownActivityTypes FindDescriptor = new KnownActivityTypes(5);

        public static readonly KnownActivityTypes SequencePaused = new KnownActivityTypes(6);

        public static readonly KnownActivityTypes SequenceResumed = new KnownActivityTypes(7);
    }
}
