/*
 * One server entry with a Guid id, name and main-server flag.
 */
using System;

namespace TelroTo.Business.Model.Serialization.ServerList.V1
{
    public class Server
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsMainServer { get; set; }
    }
}
