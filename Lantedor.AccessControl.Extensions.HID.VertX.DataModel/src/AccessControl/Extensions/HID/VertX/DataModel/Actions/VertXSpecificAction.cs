using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Queries;
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Actions
{
    /// <summary>
    /// This class represent an action that could be specific to a controller. Meaning this will not be set for a Reader, or an Input or an Output.
    /// </summary>
    public abstract class VertXSpecificAction
    {
        /// <summary>
        /// Identifies which concrete action this is without a type check on the caller's side.
        /// </summary>
        internal abstract VertXSpecificActionType ActionType { get; }
    }

    /// <summary>
    /// This class is the factory to build a <see cref="VertXSpecificAction"/>.
    /// It offer a method to build from a type and also from an xml Serialization made of a VertXSpecificAction class
    /// </summary>
    public class VertXSpecificActionBuilder
    {
        /// <summary>
        /// This method will build a <see cref="VertXSpecificAction"/> based on the <see cref="VertXSpecificActionType"/>
        /// </summary>
        /// <param name="eType">The VertXSpecificAction Type you want to trigger</param>
        /// <returns>A <see cref="VertXSpecificAction"/></returns>
        public static VertXSpecificAction Build(VertXSpecificActionType eType)
        {
            // Only the two query actions are built. Any other type gives null, so callers must
            // check for it.
            switch (eType)
            {
                case VertXSpecificActionType.QUERYEEPROM:
                    return new QueryEEPROMAction();
                case VertXSpecificActionType.QUERYADVALUE:
                    return new QueryADValueAction();
                default:
                    return null;
            }
        }

        /// <summary>
        /// This method will deserialize the xml content.
        /// </summary>
        /// <param name="sXml">The Serialization.</param>
        /// <returns>The <see cref="VertXSpecificAction"/> object.</returns>
        public static VertXSpecificAction Deserialize(string sXml)
        {
            // Each XmlSerializer accepts only its own root element, so XML for the other type
            // throws here and falls through to the next attempt.
            try
            {
                var reader = new StringReader(sXml);
                // The A/D value type is tried first. Adding a new action type needs another
                // attempt block here as well as a case in Build.
                var deserializer = new XmlSerializer(typeof(QueryADValueAction));
                var value = deserializer.Deserialize(reader) as QueryADValueAction;
                if (value != null)
                {
                    return value;
                }
            }
            catch
            {
                //Do Nothing.
            }

            try
            {
                var reader = new StringReader(sXml);
                var deserializer = new XmlSerializer(typeof(QueryEEPROMAction));
                var value = deserializer.Deserialize(reader) as QueryEEPROMAction;
                if (value != null)
                {
                    return value;
                }
            }
            catch
            {
                //Do Nothing.
            }

            // Returns null when the text matches neither type, including null or malformed input.
            return null;
        }

        /// <summary>
        /// This method will serialize a <see cref="VertXSpecificAction"/> into xml.
        /// </summary>
        /// <param name="oAction">The <see cref="VertXSpecificAction"/>to serialized.</param>
        /// <returns>A xml string.</returns>
        public static string Serialize(VertXSpecificAction oAction)
        {
            // Any failure, including a null action, yields an empty string, which Deserialize then
            // turns back into null.
            try
            {
                var writer = new StringWriter();
                // The runtime type is used so the root element names the concrete class, which
                // Deserialize relies on to tell the types apart.
                var serializer = new XmlSerializer(oAction.GetType());
                serializer.Serialize(writer, oAction);
                return writer.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
