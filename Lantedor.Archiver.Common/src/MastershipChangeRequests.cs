/*
 * A list of mastership change requests that is exposed to data contract serialization as a plain
 * array and can render itself as a text listing of entity ids and their masters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

namespace Lantedor.Archiver.Common
{
    [DataContract]
    public class MastershipChangeRequests : List<MastershipChangeRequest>
    {
        /// <summary>
        /// Serialization goes through this array copy; the setter appends with AddRange instead of
        /// replacing, so any items already in the list stay.
        /// </summary>
        [DataMember]
        private MastershipChangeRequest[] InnerList
        {
            get { return ToArray(); }
            set { AddRange(value); }
        }

        public MastershipChangeRequests()
        {

        }

        public MastershipChangeRequests(IEnumerable<MastershipChangeRequest> requests)
        {
            AddRange(requests);
        }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            // AppendLine adds its own line break after the explicit \r\n, so a blank line follows
            // the header.
            result.AppendLine("Entity guids - Master: \r\n");
            foreach (var request in this)
            {
                // Each request gives one "EntityId - Master" line; an empty list yields only the
                // header.
                result.Append($"{request.EntityId} - {request.Master}\r\n");
            }

            return result.ToString();
        }
    }
}
