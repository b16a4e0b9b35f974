// Stand-in for the host platform's action sent to an entity (the recipient) when an event happens.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using Lantedor.Synergis.Common.Enumerations;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.Enumerations.Images;

namespace Lantedor.Synergis.Routables.Actions
{
    public class RoutableAction : Routable
    {
        public override RoutableType RoutableType => RoutableType.Action;

        public ActionType ActionType { get; set; }
        public Guid Recipient { get; set; }
        public Guid Schedule { get; set; }
        public SourceEvent SourceEvent { get; set; }
        public override string ToString() => ActionType + " -> " + Recipient;

        /// <summary>The action's settable text, number, Guid and enum properties as XML (one element a property).</summary>
        public string SerializeToXml()
        {
            var document = new XmlDocument();
            var root = document.CreateElement(GetType().Name);
            document.AppendChild(root);
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanWrite || !IsSimple(property.PropertyType))
                    continue;
                var element = document.CreateElement(property.Name);
                element.InnerText = TypeDescriptor.GetConverter(property.PropertyType).ConvertToInvariantString(property.GetValue(this)) ?? string.Empty;
                root.AppendChild(element);
            }
            return document.OuterXml;
        }

        /// <summary>Sets the action's properties from XML written by <see cref="SerializeToXml"/>.</summary>
        public void DeserializePayload(XmlDocument document)
        {
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                var property = GetType().GetProperty(node.Name, BindingFlags.Public | BindingFlags.Instance);
                if (property == null || !property.CanWrite || !IsSimple(property.PropertyType))
                    continue;
                property.SetValue(this, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(node.InnerText));
            }
        }

        private static bool IsSimple(Type type)
            => type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Guid) || type == typeof(DateTime) || type == typeof(TimeSpan);

        public bool IsWildcardSupported { get; set; }

        public SmallImage Icon { get; set; }

        /// <summary>The string id of the action's name.</summary>
        public int ActionName { get; set; }

        public List<EntityType> RecipientEntityTypes { get; private set; } = new List<EntityType>();

        public bool HandleByServer { get; set; }

        public bool HandledByClient { get; set; }

        public Guid ExternalSystem { get; set; }

        public List<Guid> DestinationApplications { get; private set; } = new List<Guid>();

        public DateTime Timestamp { get; set; }

        /// <summary>The recipient, when there is one.</summary>
        public List<Guid> AllRecipients => Recipient == Guid.Empty ? new List<Guid>() : new List<Guid> { Recipient };

        /// <summary>A copy of the action (of the same type) that shares none of its lists.</summary>
        public RoutableAction Clone()
        {
            var clone = (RoutableAction)MemberwiseClone();
            clone.RecipientEntityTypes = new List<EntityType>(RecipientEntityTypes);
            clone.DestinationApplications = new List<Guid>(DestinationApplications);
            return clone;
        }

        /// <summary>The application that sent the action.</summary>
        public Guid SourceApplication { get; set; }

        /// <summary>The partitions the action's result goes into.</summary>
        public Lantedor.Synergis.Common.PartitionSet Partitions { get; set; }
    }
}
