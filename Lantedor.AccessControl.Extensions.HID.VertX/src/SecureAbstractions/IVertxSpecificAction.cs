/*
 * Pairs an action type T with the units it targets, each keyed by board type, interface and
 * address, offered both as a list and as an array.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace SecureAbstractions
{
    public interface IVertxSpecificAction<T>
    {
        List<IUnitInterfaceAndAddress<BoardType>> Query { get; set; }

        IUnitInterfaceAndAddress<BoardType>[] QueryData { get; set; }

        /// <summary>
        /// Gets the action type.
        /// </summary>
        T ActionType { get; }
    }
}
