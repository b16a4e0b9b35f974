using System;
using System.Collections.Generic;

namespace Lantedor.LicensePlateManagement.Contracts.Enumerations
{
    /// <summary>
    /// Extension methods for the <see cref="PatrollerSubtype"/> enumeration
    /// </summary>
    public static class PatrollerSubtypeExtensions
    {
        /// <summary>
        /// Indicates if the Patroller subtype is a <see cref="PatrollerSubtype.CityParkingEnforcement"/> type
        /// </summary>
        public static bool IsCityParkingEnforcement(this PatrollerSubtype patrollerSubtype)
        {
            // HasFlag is true only when every bit of the tested member is set in the value, so a
            // member defined with several bits needs all of them.
            return patrollerSubtype.HasFlag(PatrollerSubtype.CityParkingEnforcement);
        }

        /// <summary>
        /// Indicates if the Patroller subtype is a <see cref="PatrollerSubtype.Ghost"/> type
        /// </summary>
        public static bool IsGhost(this PatrollerSubtype patrollerSubtype)
        {
            // A value carrying the Ghost bit together with Motoscan or ParkingEnforcementLight is
            // not reported as Ghost, so a combined subtype is classified by the more specific
            // flag.
            return patrollerSubtype.HasFlag(PatrollerSubtype.Ghost) &&
                   !patrollerSubtype.IsMotoscan() &&
                   !patrollerSubtype.IsParkingEnforcementLight();
        }

        /// <summary>
        /// Indicates if the Patroller subtype is a <see cref="PatrollerSubtype.LawEnforcement"/> type
        /// </summary>
        public static bool IsLawEnforcement(this PatrollerSubtype patrollerSubtype)
        {
            return patrollerSubtype.HasFlag(PatrollerSubtype.LawEnforcement);
        }

        /// <summary>
        /// Indicates if the Patroller subtype is a <see cref="PatrollerSubtype.MobileLicensePlateInventory"/> type
        /// </summary>
        public static bool IsMobileLicensePlateInventory(this PatrollerSubtype patrollerSubtype)
        {
            // The MobileLicensePlateInventory bit is ignored when Motoscan is also set.
            return patrollerSubtype.HasFlag(PatrollerSubtype.MobileLicensePlateInventory) &&
                   !patrollerSubtype.IsMotoscan();
        }

        /// <summary>
        /// Indicates if the Patroller subtype is a <see cref="PatrollerSubtype.Motoscan"/> type
        /// </summary>
        public static bool IsMotoscan(this PatrollerSubtype patrollerSubtype)
        {
            return patrollerSubtype.HasFlag(PatrollerSubtype.Motoscan);
        }

        /// <summary>
        /// Indicates if the Patroller subtype is a <see cref="PatrollerSubtype.ParkingEnforcementLight"/> type
        /// </summary>
        public static bool IsParkingEnforcementLight(this PatrollerSubtype patrollerSubtype)
        {
            return patrollerSubtype.HasFlag(PatrollerSubtype.ParkingEnforcementLight);
        }

        /// <summary>
        /// Indicates if the Patroller subtype is a <see cref="PatrollerSubtype.Simulator"/> type
        /// </summary>
        public static bool IsSimulator(this PatrollerSubtype patrollerSubtype)
        {
            return patrollerSubtype.HasFlag(PatrollerSubtype.Simulator);
        }

        /// <summary>
        /// Indicates if the Patroller subtype is a <see cref="PatrollerSubtype.UniversityParkingEnforcement"/> type
        /// </summary>
        public static bool IsUniversityParkingEnforcement(this PatrollerSubtype patrollerSubtype)
        {
            // The UniversityParkingEnforcement bit is ignored when ParkingEnforcementLight is also
            // set.
            return patrollerSubtype.HasFlag(PatrollerSubtype.UniversityParkingEnforcement) &&
                   !patrollerSubtype.IsParkingEnforcementLight();
        }

        /// <summary>
        /// Indicates if the Patroller subtype supports maps
        /// </summary>
        public static bool SupportsMaps(this PatrollerSubtype patrollerSubtype)
        {
            return patrollerSubtype.HasFlag(PatrollerSubtype.SupportsMapInfo);
        }

        /// <summary>
        /// List the options selected in the flags enumeration
        /// </summary>
        public static IEnumerable<PatrollerSubtype> ListOptions(this PatrollerSubtype patrollerSubtype)
        {
            // Enum.GetValues lists every declared member, so a member that is itself a combination
            // of bits is yielded whenever all its bits are set.
            foreach (PatrollerSubtype patrollerSubtypeOption in Enum.GetValues(typeof(PatrollerSubtype)))
            {
                // HasFlag with a zero value is always true, so a zero member would otherwise be
                // listed for every input, including an empty subtype.
                if (patrollerSubtypeOption == 0)
                {
                    continue;
                }

                if (patrollerSubtype.HasFlag(patrollerSubtypeOption))
                {
                    // Ghost, MobileLicensePlateInventory and UniversityParkingEnforcement are not
                    // yielded on their raw bit alone; each is yielded below only when its Is*
                    // check agrees, so the list matches those checks.
                    if (patrollerSubtypeOption != PatrollerSubtype.Ghost &&
                        patrollerSubtypeOption != PatrollerSubtype.MobileLicensePlateInventory &&
                        patrollerSubtypeOption != PatrollerSubtype.UniversityParkingEnforcement)
                    {
                        yield return patrollerSubtypeOption;
                    }

                    if (patrollerSubtypeOption == PatrollerSubtype.MobileLicensePlateInventory &&
                        patrollerSubtype.IsMobileLicensePlateInventory())
                    {
                        yield return patrollerSubtypeOption;
                    }

                    if (patrollerSubtypeOption == PatrollerSubtype.UniversityParkingEnforcement &&
                        patrollerSubtype.IsUniversityParkingEnforcement())
                    {
                        yield return patrollerSubtypeOption;
                    }

                    if (patrollerSubtypeOption == PatrollerSubtype.Ghost &&
                        patrollerSubtype.IsGhost())
                    {
                        yield return patrollerSubtypeOption;
                    }
                }
            }
        }
    }
}
