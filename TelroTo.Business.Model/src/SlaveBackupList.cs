/*
 * Holds backup entries split into servers and workstations, stamped with the time the list was
 * generated.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.Business.Model
{
    public class SlaveBackupList
    {
        public DateTime GeneratedDate { get; set; }

        public List<SlaveBackup> Servers { get; set; }

        public List<SlaveBackup> Workstations { get; set; }
    }
}
