// Stand-in for the host platform's serializable parking location of a parking facility rule: its id and the parts of its name (e.g. zone, spot).
using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.LicensePlateManagement;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public class MlpiLocation : IMlpiLocation
    {
        public Guid UniqueId { get; set; }

        public List<string> Tokens { get; set; } = new List<string>();

        public string GetName() => string.Join(" ", Tokens);
    }
}
