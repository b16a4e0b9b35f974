// Stand-in for the host platform's well-known entity ids. The product's ids are not in this tree: the built-in entities
// here are numbered like the system's own (all bytes zero but the last four) and match nothing real.
using System;

namespace Lantedor.Synergis.Common
{
    public static class Guids
    {
        /// <summary>The system configuration entity.</summary>
        public static readonly Guid SystemConfiguration = new Guid("00000000-0000-0000-0000-000000000007");
        public static readonly Guid Administrator = new Guid("00000000-0000-0000-0000-000000000003");
        public static readonly Guid Administrators = new Guid("00000000-0000-0000-0000-000000000004");
        public static readonly Guid AllCardholders = new Guid("00000000-0000-0000-0000-000000000005");
        public static readonly Guid RootPartition = new Guid("00000000-0000-0000-0000-00000000000b");
        public static readonly Guid SystemPartition = new Guid("00000000-0000-0000-0000-00000000000c");
        public static readonly Guid UseSourceEntityRecipient = new Guid("00000000-0000-0000-0000-000000000020");
        public static readonly Guid AlwaysSchedule = new Guid("00000000-0000-0000-0000-000000000021");
        public static readonly Guid RoleModuleApplication = new Guid("00000000-0000-0000-0000-000000000022");
        public static readonly Guid SCCompactRestrictedPartition = new Guid("00000000-0000-0000-0000-000000000023");
        public static readonly Guid ActiveOutputBehavior = new Guid("00000000-0000-0000-0000-000000000024");
        public static readonly Guid NormalOutputBehavior = new Guid("00000000-0000-0000-0000-000000000025");
        /// <summary>The built-in group of all visitors.</summary>
        public static readonly Guid Visitors = new Guid("00000000-0000-0000-0000-000000000026");
        /// <summary>The built-in access rules that open every door, and that lock them down.</summary>
        public static readonly Guid AllOpenRule = new Guid("00000000-0000-0000-0000-000000000027");
        public static readonly Guid LockdownRule = new Guid("00000000-0000-0000-0000-000000000028");
        public static readonly Guid LicenseCategory_SecurityCenter = new Guid("00000000-0000-0000-0000-000000000030");
        public static readonly Guid LicenseCategory_Omnicast = new Guid("00000000-0000-0000-0000-000000000031");
        public static readonly Guid LicenseCategory_Synergis = new Guid("00000000-0000-0000-0000-000000000032");
        public static readonly Guid LicenseCategory_AutoVu = new Guid("00000000-0000-0000-0000-000000000033");
        public static readonly Guid LicenseCategory_Mobile = new Guid("00000000-0000-0000-0000-000000000034");
        public static readonly Guid LicenseCategory_PlanManager = new Guid("00000000-0000-0000-0000-000000000035");
        /// <summary>The licence categories named above.</summary>
        public static readonly System.Collections.Generic.IReadOnlyList<Guid> LicenseCategory_KnownCategories = new[] { LicenseCategory_SecurityCenter, LicenseCategory_Omnicast, LicenseCategory_Synergis, LicenseCategory_AutoVu, LicenseCategory_Mobile, LicenseCategory_PlanManager };
        /// <summary>The built-in entities named above.</summary>
        public static readonly System.Collections.Generic.IReadOnlyList<Guid> DefaultSystemGuids = new[] { SystemConfiguration, Administrator, Administrators, AllCardholders, RootPartition, SystemPartition, AlwaysSchedule, SCCompactRestrictedPartition, ActiveOutputBehavior, NormalOutputBehavior };
        /// <summary>Whether the id is one of the built-in entities.</summary>
        public static bool IsDefaultSystemGuid(Guid guid) => System.Linq.Enumerable.Contains(DefaultSystemGuids, guid);

        /// <summary>The built-in default map.</summary>
        public static readonly Guid DefaultMapId = new Guid("00000000-0000-0000-0000-000000000036");
    }
}
