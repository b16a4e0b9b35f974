// Stand-in for the host platform's T-SQL naming helpers: tells an Azure SQL server by its host name and checks a database name against T-SQL identifier rules (Lantedor.Data.TSqlDatabaseHelper).
using System;

namespace Lantedor.Data
{
    public static class TSqlDatabaseHelper
    {
        public static bool IsAzure(string server)
        {
            if (string.IsNullOrWhiteSpace(server))
                return false;
            var host = server.Trim();
            if (host.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase))
                host = host.Substring(4);
            host = host.Split(',', '\\')[0];
            return host.EndsWith(".database.windows.net", StringComparison.OrdinalIgnoreCase);
        }
    
        public static bool IsDatabaseNameLegal(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Length > 128)
                return false;
            if (!(char.IsLetter(name[0]) || name[0] == '_' || name[0] == '@' || name[0] == '#'))
                return false;
            foreach (var c in name)
                if (!(char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$'))
                    return false;
            return true;
        }

        /// <summary>
        /// Whether the SQL instance ("server\instance", "tcp:server,port") is on this machine: its host is "." , "(local)",
        /// "localhost", a loopback address or the machine's name (<paramref name="machineName"/>, this machine's when null).
        /// </summary>
        public static bool IsServerProbablyLocal(string instance, string machineName)
        {
            if (string.IsNullOrWhiteSpace(instance))
                return true;
            var host = instance.Trim();
            if (host.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase))
                host = host.Substring(4);
            host = host.Split(',', '\\')[0].Trim();
            var local = machineName ?? Environment.MachineName;
            return host == "." || host.Equals("(local)", StringComparison.OrdinalIgnoreCase) || host.Equals("localhost", StringComparison.OrdinalIgnoreCase)
                || host == "127.0.0.1" || host == "::1" || host.Equals(local, StringComparison.OrdinalIgnoreCase);
        }
    }
}
