/*
 * Fills in missing EEPROM settings of a descriptor for one interface of the BoardType._4eDoors
 * board, using fixed addresses and fixed or looked-up values. The single static method walks
 * nineteen groups of six addresses, and then two loose addresses. Each group takes its four limit
 * values from one AtoDLimit.GetDefaults call. Every address is first looked up with
 * TryGetEEPROMSetting and written with SetEEPROMSetting only when that lookup fails. Each written
 * address is appended to a list that the caller receives through the out parameter, so the caller
 * learns exactly which addresses were defaulted and which were left alone.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
	using System.Collections.Generic;
	using global::Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
	using global::Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
	using global::Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
		
	/// <summary>
	/// Class defining the default values of eeprom settings
	/// </summary>
	public partial class EepromDefaultValueInitializer
	{
		/// <summary>
		/// Initialize Eeprom default values
		/// </summary>
		/// <param name="interfaceID">Interface id</param>
		/// <param name="descriptor">Descriptor values</param>
		/// <param name="eepromAddressesSet">Eeprom addresses that received a default value</param>
		public static void InitializeDefaultValuesIfNeededV200(byte interfaceID, Descriptor descriptor, out IEnumerable<Descriptor.EEPROMPair> eepromAddressesSet)
		{
			// The list is created before any lookup and handed out at once through
			// eepromAddressesSet. This satisfies the C# rule that an out parameter is assigned on
			// every path, and it makes the caller's enumerable this same list object. Entries are
			// appended in the order the checks run below, so the list starts empty and stays empty
			// when every address already has a setting.
			List<Descriptor.EEPROMPair> list = new List<Descriptor.EEPROMPair>();
			eepromAddressesSet = list;
			// existingValue and part only receive the out values of TryGetEEPROMSetting and are
			// never read afterwards, so an address that is found is kept whatever value or part it
			// holds; the result of the lookup alone decides whether a default is written.
			ushort existingValue;
			string part;

			// Each group begins by asking AtoDLimit.GetDefaults for the board's limits at one step
			// value; the fields HRUL, HRLL, LRUL and LRLL of that result fill the second to fifth
			// addresses of the group. The call runs even when none of the group's addresses turns
			// out to be missing. The step values go 10, 12, 14 and on by two up to 46, one per
			// group, nineteen in all.
			AtoDLimit limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 10);
			// Check-then-write pattern used for every address: when TryGetEEPROMSetting fails, the
			// address has no setting for this board and interface, so a default is written and the
			// address recorded. When it succeeds nothing happens, so this method never replaces a
			// value that the lookup finds, and only missing addresses are touched.
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30505, out existingValue, out part))
			{
				// The first address of every group receives the constant 0 rather than a limit
				// value; in this group that is 30505, the group whose limits come from step 10.
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30505, 0);
				// Only Address is filled in on the recorded pair; the written value is not copied
				// into it, so a caller that wants the defaulted value has to read it from the
				// descriptor again.
				list.Add(new Descriptor.EEPROMPair() { Address = 30505 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30506, out existingValue, out part))
			{
				// The second to fifth addresses take HRUL, HRLL, LRUL and LRLL in that order from
				// the limit fetched at the top of the group. Block order and address order match
				// one to one, so swapping two of these blocks would store one limit under the
				// other's address.
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30506, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30506 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30507, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30507, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30507 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30508, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30508, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30508 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30509, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30509, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30509 });
			}
			// The sixth entry of each group lies in a separate run of addresses, 30701 to 30719,
			// one per group in group order, and in every group it receives the constant 4 rather
			// than a limit value.
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30701, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30701, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30701 });
			}
			
			// Reassigning limit before the next group is what ties each group to its own step
			// value, because the blocks below read whatever limit holds at that moment; a block
			// moved above this line would silently use the previous group's limits. Counting
			// groups from zero, group k uses step 10 + 2k, so this second group uses 12 and covers
			// 30510 to 30514 plus 30702.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 12);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30510, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30510, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30510 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30511, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30511, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30511 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30512, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30512, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30512 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30513, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30513, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30513 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30514, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30514, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30514 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30702, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30702, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30702 });
			}
			
					
			// Last of the three groups whose five addresses lie in the 30505 to 30519 run. For k
			// below three the first address is 30505 + 5k, so k = 2 gives 30515, with limits from
			// step 10 + 2·2 = 14 and sixth address 30701 + 2 = 30703.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 14);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30515, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30515, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30515 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30516, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30516, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30516 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30517, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30517, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30517 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30518, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30518, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30518 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30519, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30519, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30519 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30703, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30703, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30703 });
			}
			
							
			// From this group on, the five addresses move to a second run starting at 30720, with
			// the first address at 30720 + 5(k − 3). For k = 3 that is 30720, the step is 10 + 2·3
			// = 16, and the sixth address continues the separate run at 30701 + 3 = 30704. So this
			// group writes 0, HRUL, HRLL, LRUL and LRLL to 30720 through 30724 and 4 to 30704.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 16);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30720, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30720, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30720 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30721, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30721, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30721 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30722, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30722, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30722 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30723, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30723, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30723 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30724, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30724, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30724 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30704, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30704, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30704 });
			}
			
						
			// Group k = 4, step 18, addresses 30725 to 30729 and 30705. As an example, suppose the
			// descriptor already holds 30726 and 30728 but none of the other four. Then the method
			// writes 0 to 30725, HRLL to 30727, LRLL to 30729 and 4 to 30705, and appends 30725,
			// 30727, 30729 and 30705 to the list in that order, leaving the two existing values as
			// they were.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 18);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30725, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30725, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30725 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30726, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30726, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30726 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30727, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30727, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30727 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30728, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30728, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30728 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30729, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30729, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30729 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30705, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30705, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30705 });
			}
			
						
			// Group k = 5, step 20, addresses 30730 to 30734 and 30706. Nothing here rolls back
			// earlier writes, so if a call in this or any later group throws, the defaults already
			// written to the descriptor by earlier groups are not undone by this method.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 20);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30730, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30730, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30730 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30731, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30731, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30731 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30732, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30732, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30732 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30733, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30733, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30733 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30734, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30734, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30734 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30706, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30706, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30706 });
			}
			
						
			// Group k = 6, step 22, addresses 30735 to 30739 and 30707. interfaceID is passed
			// unchanged to every lookup and write, so all defaults land on this one interface;
			// other interfaces in the same descriptor are neither checked nor written.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 22);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30735, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30735, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30735 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30736, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30736, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30736 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30737, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30737, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30737 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30738, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30738, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30738 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30739, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30739, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30739 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30707, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30707, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30707 });
			}
			
						
			// Group k = 7, step 24, addresses 30740 to 30744 and 30708. Every lookup, every write
			// and every GetDefaults call in the method names BoardType._4eDoors, so settings
			// stored under any other board type play no part in deciding what is missing.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 24);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30740, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30740, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30740 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30741, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30741, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30741 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30742, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30742, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30742 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30743, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30743, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30743 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30744, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30744, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30744 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30708, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30708, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30708 });
			}
			
						
			// Group k = 8, step 26, addresses 30745 to 30749 and 30709. Each address in the method
			// is checked once and none repeats: 15 in the first run, 80 in the second, 19 in the
			// 307xx run and the two loose ones, so the returned list holds between 0 and 116
			// distinct entries.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 26);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30745, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30745, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30745 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30746, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30746, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30746 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30747, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30747, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30747 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30748, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30748, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30748 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30749, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30749, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30749 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30709, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30709, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30709 });
			}
			
						
			// Group k = 9, step 28, addresses 30750 to 30754 and 30710. When adding or moving a
			// group, the three numbers must stay in step: the GetDefaults argument, the
			// five-address block and the single 307xx address all follow from the same k.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 28);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30750, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30750, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30750 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30751, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30751, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30751 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30752, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30752, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30752 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30753, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30753, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30753 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30754, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30754, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30754 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30710, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30710, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30710 });
			}
			
						
			// Group k = 10, step 30, addresses 30755 to 30759 and 30711. The first address of the
			// block, here 30755, is the one that receives 0; the limit fields always start on the
			// address after it.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 30);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30755, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30755, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30755 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30756, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30756, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30756 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30757, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30757, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30757 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30758, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30758, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30758 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30759, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30759, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30759 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30711, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30711, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30711 });
			}
			
						
			// Group k = 11, step 32, addresses 30760 to 30764 and 30712. As in every group, each
			// of the six checks is independent, so a group can end up partly defaulted when only
			// some of its addresses were missing.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 32);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30760, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30760, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30760 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30761, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30761, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30761 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30762, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30762, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30762 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30763, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30763, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30763 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30764, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30764, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30764 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30712, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30712, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30712 });
			}
			
						
			// Group k = 12, step 34, addresses 30765 to 30769 and 30713. Worked through the
			// formulas: 30720 + 5·(12 − 3) = 30765, 30701 + 12 = 30713 and 10 + 2·12 = 34.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 34);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30765, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30765, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30765 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30766, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30766, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30766 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30767, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30767, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30767 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30768, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30768, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30768 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30769, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30769, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30769 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30713, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30713, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30713 });
			}
			
						
			// Group k = 13, step 36, addresses 30770 to 30774 and 30714. The limit read by the
			// four blocks below is the one fetched on this line, not any earlier result.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 36);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30770, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30770, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30770 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30771, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30771, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30771 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30772, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30772, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30772 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30773, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30773, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30773 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30774, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30774, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30774 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30714, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30714, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30714 });
			}
			
						
			// Group k = 14, step 38, addresses 30775 to 30779 and 30715. The sixth address sits
			// after the five limit blocks here too, so it is recorded last within the group.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 38);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30775, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30775, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30775 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30776, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30776, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30776 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30777, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30777, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30777 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30778, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30778, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30778 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30779, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30779, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30779 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30715, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30715, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30715 });
			}
			
						
			// Group k = 15, step 40, addresses 30780 to 30784 and 30716. Like the others, this
			// group's defaults are written only where the lookup under this board and interface
			// fails.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 40);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30780, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30780, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30780 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30781, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30781, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30781 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30782, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30782, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30782 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30783, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30783, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30783 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30784, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30784, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30784 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30716, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30716, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30716 });
			}
			
						
			// Group k = 16, step 42, addresses 30785 to 30789 and 30717. The four limit fields
			// again go to the second through fifth addresses, 30786 to 30789.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 42);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30785, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30785, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30785 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30786, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30786, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30786 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30787, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30787, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30787 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30788, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30788, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30788 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30789, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30789, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30789 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30717, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30717, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30717 });
			}
			
						
			// Group k = 17, step 44, addresses 30790 to 30794 and 30718.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 44);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30790, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30790, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30790 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30791, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30791, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30791 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30792, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30792, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30792 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30793, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30793, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30793 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30794, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30794, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30794 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30718, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30718, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30718 });
			}
			
						
			// Last group, k = 18, step 46: 30720 + 5·15 = 30795, so the block 30795 to 30799
			// closes the second run, which thus covers 30720 to 30799 without gaps.
			limit = AtoDLimit.GetDefaults(BoardType._4eDoors, 46);
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30795, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30795, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 30795 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30796, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30796, limit.HRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30796 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30797, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30797, limit.HRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30797 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30798, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30798, limit.LRUL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30798 });
			}
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30799, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30799, limit.LRLL);
				list.Add(new Descriptor.EEPROMPair() { Address = 30799 });
			}
			// Last address of the 307xx run, which now spans 30701 to 30719 with one address per
			// group in the same order as the groups.
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 30719, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 30719, 4);
				list.Add(new Descriptor.EEPROMPair() { Address = 30719 });
			}
			// Two addresses outside every group follow, 34 and 66, both defaulted to 0 under the
			// same board type and interface. They do not read limit, so placing them after the
			// groups only decides where they appear in the returned list: last, 34 before 66.
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 34, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 34, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 34 });
			}
			// Final check. After it the method returns nothing of its own; its results are the
			// writes made to descriptor and the list already reachable through eepromAddressesSet.
			if (!descriptor.TryGetEEPROMSetting(BoardType._4eDoors, interfaceID, 66, out existingValue, out part))
			{
				descriptor.SetEEPROMSetting(BoardType._4eDoors, interfaceID, 66, 0);
				list.Add(new Descriptor.EEPROMPair() { Address = 66 });
			}
		}
	}
}
