/*
 * Holds what is known about one interface board: its type, interface number, whether it was found,
 * an internal identifier, and a list of module entries that starts empty. ToString gives a header
 * line followed by one indented line per module entry.
 */
using System;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using static Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public class InterfaceBoard
    {
        public BoardType BoardType;
        public byte InterfaceID;
        public bool BoardFound;
        public string InternalID;

        public List<EvoModuleInfo> EvoModulesInfo { get; private set; }

        public InterfaceBoard()
        {
            this.EvoModulesInfo = new List<EvoModuleInfo>();
        }

        public override string ToString()
        {
            // Aggregate starts from an empty string, so a board with no modules prints only the
            // header line, and each module adds a new line with its type and group.
            var str = this.EvoModulesInfo.Aggregate(string.Empty, (s, emi) => s + string.Format("{0}    {1} Grp {2}", Environment.NewLine, emi.ModuleType, emi.Group));
            return string.Format("IF: {0} Found: {1} IID: {2} Type: {3}{4}", this.InterfaceID, this.BoardFound, this.InternalID, this.BoardType, str);
        }
    }
}
