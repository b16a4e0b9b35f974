// Stand-in for the host platform's incident report result (here: reading an incident's entity references).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Reporting.Reports
{
    public static class IncidentReportResult
    {
        /// <summary>The entity ids an incident's reference field lists (separated by ';', ',', '|' or white space); what is not an id is skipped.</summary>
        public static IList<Guid> RetrieveReferences(string guidReferences)
        {
            var references = new List<Guid>();
            if (string.IsNullOrEmpty(guidReferences))
            {
                return references;
            }
            foreach (string part in guidReferences.Split(new[] { ';', ',', '|', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Guid.TryParse(part, out Guid reference) && !references.Contains(reference))
                {
                    references.Add(reference);
                }
            }
            return references;
        }
    }
}
