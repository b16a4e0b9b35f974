// Stand-in for the host platform's Lantedor.Sentinel.Common.XmlBusinessObjects.User.UserLayouts (the user's layouts and private tasks, kept as XML on the user entity).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Lantedor.Serialization;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.User
{
    [Serializable]
    [XmlRoot("UserLayouts")]
    public class UserLayouts
    {
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(UserLayouts));

        public List<UserTask> PrivateTasks { get; set; } = new List<UserTask>();

        /// <summary>The layouts of the XML; empty layouts when there is none.</summary>
        public static UserLayouts Deserialize(CompressedStringContainer xml)
        {
            string text = xml;
            if (string.IsNullOrEmpty(text))
            {
                return new UserLayouts();
            }
            using (var reader = new StringReader(text))
            {
                return (UserLayouts)s_serializer.Deserialize(reader);
            }
        }

        public string Serialize()
        {
            using (var writer = new StringWriter())
            {
                s_serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}
