// Stand-in for the host platform's e-mail field rules (Lantedor.Platform.Common.Core.Email.EmailHelper): the fields of an event are the public properties of the event the catalogue builds, written {Name} in a template. It lives beside ITokenItem, which the host stand-ins cannot reach.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Actions;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Common.Core.Email
{
    public static class EmailHelper
    {
        /// <summary>The entity type the event is raised on: the given one, unknown when none.</summary>
        public static EntityTypeData GetSourceEntityType(EventTypeData eventType, EntityTypeData entityType) => entityType ?? new EntityTypeData(EntityType.Unknown);

        /// <summary>The entity type of conditional fields: the given one, or the source entity type when it is unknown (automatic).</summary>
        public static EntityTypeData GetConditionalEntityType(EventTypeData eventType, EntityTypeData sourceEntityType, EntityTypeData conditionalEntityType)
            => conditionalEntityType == null || conditionalEntityType.Type == EntityType.Unknown ? sourceEntityType : conditionalEntityType;

        /// <summary>The fields of the event of the first source identity.</summary>
        public static IList<EmailField> GetEventFields(IDatastoreProxy proxy, IEnumerable<SourceIdentity> sourceIdentities, EntityTypeData conditionalEntityType)
            => GetFields(sourceIdentities, false);

        /// <summary>The fields of the event that hold an image.</summary>
        public static IList<EmailField> GetEventImageFields(IDatastoreProxy proxy, IEnumerable<SourceIdentity> sourceIdentities, EntityTypeData conditionalEntityType)
            => GetFields(sourceIdentities, true);

        /// <summary>True when every {field} of the text is an event field or a token, and the braces pair up.</summary>
        public static bool Validate(IDatastoreProxy proxy, string text, IEnumerable<SourceIdentity> sourceIdentities, EntityTypeData conditionalEntityType, IEnumerable<ITokenItem> tokens)
        {
            var available = new HashSet<string>(GetEventFields(proxy, sourceIdentities, conditionalEntityType).Select(f => f.Name));
            available.UnionWith(tokens?.Select(t => t.FieldName) ?? Enumerable.Empty<string>());
            if (string.IsNullOrEmpty(text) || available.Count == 0)
                return true;
            var index = 0;
            while (index < text.Length)
            {
                var open = text.IndexOf('{', index);
                var close = text.IndexOf('}', index);
                if (open == -1 && close == -1)
                    return true;
                if (open == -1 || close < open)
                    return false;
                var next = text.IndexOf('{', open + 1);
                if (close == -1 || (next != -1 && next < close) || !available.Contains(text.Substring(open + 1, close - open - 1)))
                    return false;
                index = close + 1;
            }
            return true;
        }

        private static IList<EmailField> GetFields(IEnumerable<SourceIdentity> sourceIdentities, bool images)
        {
            var eventType = sourceIdentities?.FirstOrDefault()?.EventTypeData;
            var built = eventType == null ? null : EventBuilder.Build(eventType, false);
            if (built == null)
                return new List<EmailField>();
            var group = built.Type.ToString();
            return built.GetType().GetProperties()
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Where(p => images == (p.PropertyType == typeof(byte[]) || typeof(System.Windows.Media.ImageSource).IsAssignableFrom(p.PropertyType)))
                .Select(p => new EmailField(p.Name, p.Name, group))
                .ToList();
        }
    }
}
