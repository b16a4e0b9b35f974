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
    }
}
