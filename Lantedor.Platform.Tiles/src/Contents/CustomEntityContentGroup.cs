/*
 * Wraps an entity content group as sequenceable content that never starts its sequence
 * automatically. IsRunning is a plain settable flag. Each constructor only forwards to
 * EntityContentGroup.
 */
using System;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles.Contents
{
    class CustomEntityContentGroup : EntityContentGroup, ISequenceableContent
    {
        public bool AutomaticSequenceStart => false;

        public bool IsRunning { get; set; }

        public CustomEntityContentGroup() { }

        public CustomEntityContentGroup(Guid entity) : base(entity) { }

        protected CustomEntityContentGroup(FieldsCollection data)
            : base(data)
        {
        }
    }
}
