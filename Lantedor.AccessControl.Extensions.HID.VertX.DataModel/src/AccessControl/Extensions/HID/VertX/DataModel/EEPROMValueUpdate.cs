// One EEPROM value to write on an interface board of the unit during a synchronisation.
using System;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    public class EEPROMValueUpdate
    {
        public EEPROMValueUpdate(BoardType board, int interfaceID, ushort address, int newValue)
        {
            Board = board;
            InterfaceID = interfaceID;
            Address = address;
            NewValue = newValue;
        }

        public BoardType Board { get; }
        public int InterfaceID { get; }
        public ushort Address { get; }
        public int NewValue { get; }

        public override string ToString() => $"{Board} #{InterfaceID} @{Address} = {NewValue}";
    }
}
