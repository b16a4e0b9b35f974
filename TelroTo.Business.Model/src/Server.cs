using System;

namespace TelroTo.Business.Model
{
    /// <summary>A server of the Security Center system, as the master update service keeps it (ServerList.xml).</summary>
    public class Server : IIdentifiable<Guid, Server>
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool IsMainServer { get; set; }

        public Guid GetId()
        {
            return Id;
        }

        public bool IdEquals(Guid id)
        {
            return Id == id;
        }

        public bool IdEquals(Server other)
        {
            return other != null && IdEquals(other.Id);
        }
    }
}
