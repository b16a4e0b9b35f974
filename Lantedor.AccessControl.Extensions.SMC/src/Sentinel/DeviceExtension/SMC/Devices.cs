/*
 * Holds three immutable maps, keyed by string, of SMC input, output and reader extensions. A
 * changed value comes from With as a new instance rather than by editing the maps in place, and
 * Empty gives a starting value whose three maps are empty.
 */
using System.Collections.Immutable;

namespace Lantedor.Sentinel.DeviceExtension.SMC {

    internal class Devices
    {
        public readonly ImmutableDictionary<string, SMCInputExtension> Inputs;
        public readonly ImmutableDictionary<string, SMCOutputExtension> Outputs;
        public readonly ImmutableDictionary<string, SMCReaderExtension> Readers;

        /// <summary>
        /// Returns a new instance in which each non-null argument replaces its map and each null
        /// argument keeps the current one. Passing null therefore cannot clear a map; pass an empty
        /// dictionary to do that.
        /// </summary>
        public Devices With(ImmutableDictionary<string, SMCInputExtension> Inputs = null,
                            ImmutableDictionary<string, SMCOutputExtension> Outputs = null,
                            ImmutableDictionary<string, SMCReaderExtension> Readers = null)
        {
            return new Devices(Inputs ?? this.Inputs,
                               Outputs ?? this.Outputs,
                               Readers ?? this.Readers);
        }

        public static Devices Empty = new Devices(ImmutableDictionary<string, SMCInputExtension>.Empty,
                                                  ImmutableDictionary<string, SMCOutputExtension>.Empty,
                                                  ImmutableDictionary<string, SMCReaderExtension>.Empty);

        public Devices(ImmutableDictionary<string, SMCInputExtension> Inputs,
                       ImmutableDictionary<string, SMCOutputExtension> Outputs,
                       ImmutableDictionary<string, SMCReaderExtension> Readers)
        {
            this.Inputs = Inputs;
            this.Outputs = Outputs;
            this.Readers = Readers;
        }
    }

}
