/*
 * Builds a UnitElement tree from an XML string, with a null parent, and diffs two trees by calling
 * the first tree's Compare with the second.
 */
#nullable enable

using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.UI;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.UI;

public partial class IBOAccessControlUnitDiffer : BODiffer
{
    public override Element Build(string xml) => new UnitElement(null, XElement.Load(new StringReader(xml)));

    public override IEnumerable<Change> ComputeDiff(Element u1, Element u2) => u1.Compare(u2);
}
