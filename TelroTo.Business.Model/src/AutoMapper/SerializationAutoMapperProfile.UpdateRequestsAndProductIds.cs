/*
 * Sets up AutoMapper maps for update request lists, core cleanup settings and compatibility alert
 * lists, and adds helpers that turn several product and update enums into product Guids. Update
 * requests pass through two stages: V1 lists become V2 lists, and items holding a download of a
 * blacklisted gpack type are dropped on the way. V2 lists then convert to and from the in-memory
 * update requests. The list-level ConvertUsing lambdas map each element through Mapper.Map, so
 * they depend on the element-level maps declared in the same method. A nested converter builds the
 * in-memory MasterGus from its serialized V1 form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Gpacks;
using TelroTo.Common;
using TelroTo.Common.Constants;
using V1 = TelroTo.Business.Model.Serialization.UpdateRequestList.V1;
using V2 = TelroTo.Business.Model.Serialization.UpdateRequestList.V2;

namespace TelroTo.Business.Model.AutoMapper
{
    public partial class SerializationAutoMapperProfile : Profile
    {
        /// <summary>
        /// Only the V1 to V2 direction exists for the serialized formats, while V2 and the
        /// in-memory model are mapped both ways.
        /// </summary>
        private void ConfigureUpdateRequestListV2()
        {
            // Any V1 update request with a download operation of one of these gpack types is left
            // out of the V2 list as a whole, not just that operation.
            var blackListedGpackTypes = new List<V1.GpackType>
            {
                V1.GpackType.None,
                V1.GpackType.DecisionSupportSystem
            };
            // Only operations whose runtime type is exactly V1.DownloadOperation are checked
            // against the blacklist; other operation types never cause an item to be dropped. For
            // example, items A, B and C, where B holds a DownloadOperation with GpackType None,
            // give a V2 list of A and C in their original order. The kept items are then mapped
            // one at a time with the UpdateRequest map declared next.
            CreateMap<V1.UpdateRequestList, V2.UpdateRequestList>()
                .ForMember(dst => dst.Items, opt => opt.MapFrom(new Func<V1.UpdateRequestList, V2.UpdateRequestList, System.Collections.Generic.List<V2.UpdateRequest>>
                    ((src, _) => src.Items.Where(x => !x.Operations.Any(y => y.GetType() == typeof(V1.DownloadOperation) && blackListedGpackTypes.Contains(((V1.DownloadOperation)y).GpackType))).Select(Mapper.Map<V1.UpdateRequest, V2.UpdateRequest>).ToList())
                ));

            // Element map used by the Items lambda above; its members are mapped by AutoMapper's
            // name matching.
            CreateMap<V1.UpdateRequest, V2.UpdateRequest>();
            CreateMap<V1.Operation, V2.Operation>();
            // IncludeBase makes this derived map reuse the member settings of the Operation map,
            // so anything set on the base map also applies here. The extract and install maps
            // below do the same.
            CreateMap<V1.DownloadOperation, V2.DownloadOperation>().IncludeBase<V1.Operation, V2.Operation>();
            CreateMap<V1.GpackType, V2.GpackType>();
            CreateMap<V1.ExtractOperation, V2.ExtractOperation>().IncludeBase<V1.Operation, V2.Operation>();
            CreateMap<V1.InstallOperation, V2.InstallOperation>().IncludeBase<V1.Operation, V2.Operation>();
            CreateMap<V1.UpdateRequestState, V2.UpdateRequestState>();
            CreateMap<V1.UpdateRequestStatus, V2.UpdateRequestStatus>();

            // Map from Serialized to InMemory
            CreateMap<V2.UpdateRequestList, IEnumerable<Updates.UpdateRequest>>()
                .ConvertUsing(new Func<V2.UpdateRequestList, IEnumerable<Updates.UpdateRequest>, IEnumerable<Updates.UpdateRequest>>((list, _) => list.Items.Select(Mapper.Map<V2.UpdateRequest, Updates.UpdateRequest>).ToList()));

            // Map from InMemory to Serialized
            CreateMap<IEnumerable<Updates.UpdateRequest>, V2.UpdateRequestList>()
                .ConvertUsing(new Func<IEnumerable<Updates.UpdateRequest>, V2.UpdateRequestList, V2.UpdateRequestList>((list, _) => new V2.UpdateRequestList { Items = list.Select(Mapper.Map<Updates.UpdateRequest, V2.UpdateRequest>).ToList() }));

            // These will be used by the above ConvertUsing lambdas.
            CreateMap<V2.UpdateRequest, Updates.UpdateRequest>();
            // CreateMap works in one direction only, so the in-memory to V2 direction needs its
            // own map; both are used by the ConvertUsing lambdas above.
            CreateMap<Updates.UpdateRequest, V2.UpdateRequest>();
            // NOTE:
            // We do NOT need to worry about relationship members across the UpdateRequest object, 
            // as they will be taken care of in the caller's factories

            // From V2 to InMemory
            CreateMap<V2.Operation, Updates.Operation>();
            // The V2 operation subtypes map to the matching Updates subtypes and inherit the base
            // Operation map through IncludeBase.
            CreateMap<V2.DownloadOperation, Updates.DownloadOperation>().IncludeBase<V2.Operation, Updates.Operation>();
            // The gpack type goes to Gpacks.GpackType, not to a type in the Updates namespace.
            CreateMap<V2.GpackType, Gpacks.GpackType>();
            CreateMap<V2.ExtractOperation, Updates.ExtractOperation>().IncludeBase<V2.Operation, Updates.Operation>();
            CreateMap<V2.InstallOperation, Updates.InstallOperation>().IncludeBase<V2.Operation, Updates.Operation>();
            CreateMap<V2.UpdateRequestState, Updates.UpdateRequestState>();
            CreateMap<V2.UpdateRequestStatus, Updates.UpdateRequestStatus>();
            // From InMemory to V2
            CreateMap<Updates.Operation, V2.Operation>();
            // Mirror of the V2 to in-memory maps above, so that a round trip uses the same pairs
            // of types in each direction.
            CreateMap<Updates.DownloadOperation, V2.DownloadOperation>().IncludeBase<Updates.Operation, V2.Operation>();
            CreateMap<Gpacks.GpackType, V2.GpackType>();
            CreateMap<Updates.ExtractOperation, V2.ExtractOperation>().IncludeBase<Updates.Operation, V2.Operation>();
            CreateMap<Updates.InstallOperation, V2.InstallOperation>().IncludeBase<Updates.Operation, V2.Operation>();
            CreateMap<Updates.UpdateRequestState, V2.UpdateRequestState>();
            CreateMap<Updates.UpdateRequestStatus, V2.UpdateRequestStatus>();
        }

        /// <summary>
        /// Registers how the serialized V1 cleanup settings become the in-memory
        /// CoreCleanupSettings.
        /// </summary>
        public void ConfigureCoreCleanupSettingsV1()
        {
            // ConstructUsing builds the destination object itself, which lets each nullable source
            // value be checked before it is copied.
            CreateMap<Serialization.CoreSettings.Cleanup.V1.CoreCleanupSettings, CoreCleanupSettings>().ConstructUsing((Serialization.CoreSettings.Cleanup.V1.CoreCleanupSettings src, ResolutionContext context) =>
            {
                // Starts from a fresh object, so any property left unset here keeps the value
                // given by the CoreCleanupSettings constructor.
                CoreCleanupSettings output = new CoreCleanupSettings();
                // Each of the three values is copied only when the source has one. For example, a
                // source with only UpdateRequestExpiryDays = 30 yields an object with expiry 30
                // and the constructor's values for both schedule cleanup timeouts.
                if (src.MinScheduleCleanupTimeout.HasValue)
                    output.MinScheduleCleanupTimeout = src.MinScheduleCleanupTimeout.Value;
                if (src.MaxScheduleCleanupTimeout.HasValue)
                    output.MaxScheduleCleanupTimeout = src.MaxScheduleCleanupTimeout.Value;
                if (src.UpdateRequestExpiryDays.HasValue)
                    output.UpdateRequestExpiryDays = src.UpdateRequestExpiryDays.Value;
                // A new instance is returned on every call.
                return output;
            });            
        }

        /// <summary>
        /// Registers maps between the serialized V1 alert list wrapper and a plain enumerable of
        /// in-memory CompatibilityAlert objects. The serialized to in-memory lambda maps items one
        /// by one, while the reverse lambda maps the whole enumerable at once and copies the result
        /// into a List for Items.
        /// </summary>
        public void ConfigureCompatibilityAlertListV1()
        {
            // Map from Serialized to InMemory
            CreateMap<Serialization.CompatibilityAlertList.V1.CompatibilityAlertList, IEnumerable<CompatibilityAlert>>()
                .ConvertUsing(new Func<Serialization.CompatibilityAlertList.V1.CompatibilityAlertList, IEnumerable<CompatibilityAlert>, IEnumerable<CompatibilityAlert>>((list, _) =>
                    list.Items.Select(Mapper.Map<Serialization.CompatibilityAlertList.V1.CompatibilityAlert, CompatibilityAlert>).ToList()));

            // Map from InMemory to Serialized
            CreateMap<IEnumerable<CompatibilityAlert>, Serialization.CompatibilityAlertList.V1.CompatibilityAlertList>()
                .ConvertUsing(new Func<IEnumerable<CompatibilityAlert>, Serialization.CompatibilityAlertList.V1.CompatibilityAlertList, Serialization.CompatibilityAlertList.V1.CompatibilityAlertList>((list, _) =>
                    new Serialization.CompatibilityAlertList.V1.CompatibilityAlertList {Items = Mapper.Map<IEnumerable<CompatibilityAlert>, IEnumerable<Serialization.CompatibilityAlertList.V1.CompatibilityAlert>>(list).ToList()}));

            // For the above ConvertUsing lambdas. 
            // NOTE: 
            // We do NOT need to worry about relationship members across the CompatibilityAlert object, 
            // as they will be taken care of by the factories

            // From InMemory to Serialized
            CreateMap<AlertLevel, Serialization.CompatibilityAlertList.V1.AlertLevel>();
            // Element map used by the in-memory to serialized lambda, where Mapper maps the
            // IEnumerable by applying this map to each item. The AlertLevel map above covers the
            // alert level member.
            CreateMap<CompatibilityAlert, Serialization.CompatibilityAlertList.V1.CompatibilityAlert>();
        }

        #region Private methods

        /// <summary>
        /// Maps gpack item types to product Guids, and several types share one product.
        /// SecurityCenter, SecurityCenterServer and SecurityCenterClient all give
        /// ProductIds.SecurityCenter, and Windows and WindowsDataCore both give ProductIds.Windows.
        /// Any value without a case, including ones added to the enum later, returns Guid.Empty.
        /// </summary>
        private Guid GetProductId(GpackItemType gpackItemType)
        {
            switch (gpackItemType)
            {
                case GpackItemType.LorleTro:
                    return ProductIds.LorleTro;
                case GpackItemType.LantedorSelfUpdater:
                    return ProductIds.LantedorSelfUpdater;
                case GpackItemType.SystemAvailabilityMonitor:
                    return ProductIds.SystemAvailabilityMonitor;
                case GpackItemType.SecurityCenter:
                case GpackItemType.SecurityCenterServer:
                case GpackItemType.SecurityCenterClient:
                    return ProductIds.SecurityCenter;
                case GpackItemType.SecurityCenterSdk:
                    return ProductIds.SecurityCenterSdk;
                case GpackItemType.SecurityCenterMobile:
                    return ProductIds.SecurityCenterMobile;
                case GpackItemType.Patroller:
                    return ProductIds.Patroller;
                case GpackItemType.Talrorix:
                    return ProductIds.Talrorix;
                case GpackItemType.Citigraf:
                    return ProductIds.Citigraf;
                case GpackItemType.Windows:
                case GpackItemType.WindowsDataCore:
                    return ProductIds.Windows;
                case GpackItemType.StreamvaultControlPanel:
                    return ProductIds.StreamvaultControlPanel;
                // Callers must expect Guid.Empty for any gpack item type not listed above.
                default:
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// Unlike the GpackItemType overload, each ProductList V1 value with a case maps to exactly
        /// one product, and this switch has no Citigraf case. Any other value returns Guid.Empty.
        /// </summary>
        private Guid GetProductId(Serialization.ProductList.V1.ProductType productType)
        {
            switch (productType)
            {
                case Serialization.ProductList.V1.ProductType.LorleTro:
                    return ProductIds.LorleTro;
                case Serialization.ProductList.V1.ProductType.LantedorSelfUpdater:
                    return ProductIds.LantedorSelfUpdater;
                case Serialization.ProductList.V1.ProductType.SystemAvailabilityMonitor:
                    return ProductIds.SystemAvailabilityMonitor;
                case Serialization.ProductList.V1.ProductType.SecurityCenter:
                    return ProductIds.SecurityCenter;
                case Serialization.ProductList.V1.ProductType.SecurityCenterSdk:
                    return ProductIds.SecurityCenterSdk;
                case Serialization.ProductList.V1.ProductType.SecurityCenterMobile:
                    return ProductIds.SecurityCenterMobile;
                case Serialization.ProductList.V1.ProductType.Patroller:
                    return ProductIds.Patroller;
                case Serialization.ProductList.V1.ProductType.Talrorix:
                    return ProductIds.Talrorix;
                case Serialization.ProductList.V1.ProductType.Windows:
                    return ProductIds.Windows;
                case Serialization.ProductList.V1.ProductType.StreamvaultControlPanel:
                    return ProductIds.StreamvaultControlPanel;
                default:
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// Has the same cases and results as the ProductList overload, but switches on the
        /// SlaveList V1 ProductType enum.
        /// </summary>
        private Guid GetProductId(Serialization.SlaveList.V1.ProductType productType)
        {
            switch (productType)
            {
                case Serialization.SlaveList.V1.ProductType.LorleTro:
                    return ProductIds.LorleTro;
                case Serialization.SlaveList.V1.ProductType.LantedorSelfUpdater:
                    return ProductIds.LantedorSelfUpdater;
                case Serialization.SlaveList.V1.ProductType.SystemAvailabilityMonitor:
                    return ProductIds.SystemAvailabilityMonitor;
                case Serialization.SlaveList.V1.ProductType.SecurityCenter:
                    return ProductIds.SecurityCenter;
                case Serialization.SlaveList.V1.ProductType.SecurityCenterSdk:
                    return ProductIds.SecurityCenterSdk;
                case Serialization.SlaveList.V1.ProductType.SecurityCenterMobile:
                    return ProductIds.SecurityCenterMobile;
                case Serialization.SlaveList.V1.ProductType.Patroller:
                    return ProductIds.Patroller;
                case Serialization.SlaveList.V1.ProductType.Talrorix:
                    return ProductIds.Talrorix;
                case Serialization.SlaveList.V1.ProductType.Windows:
                    return ProductIds.Windows;
                case Serialization.SlaveList.V1.ProductType.StreamvaultControlPanel:
                    return ProductIds.StreamvaultControlPanel;
                default:
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// Update types split SecurityCenter into Sr and Cu values, and both map to
        /// ProductIds.SecurityCenter. This switch has no Citigraf case, so such values fall to
        /// Guid.Empty.
        /// </summary>
        private Guid GetProductId(Serialization.UpdateList.V1.UpdateType updateType)
        {
            switch (updateType)
            {
                case Serialization.UpdateList.V1.UpdateType.LorleTro:
                    return ProductIds.LorleTro;
                case Serialization.UpdateList.V1.UpdateType.LantedorSelfUpdater:
                    return ProductIds.LantedorSelfUpdater;
                case Serialization.UpdateList.V1.UpdateType.SystemAvailabilityMonitor:
                    return ProductIds.SystemAvailabilityMonitor;
                // Both Security Center update types share one product id, so the product id alone
                // cannot tell them apart.
                case Serialization.UpdateList.V1.UpdateType.SecurityCenterSr:
                    return ProductIds.SecurityCenter;
                case Serialization.UpdateList.V1.UpdateType.SecurityCenterCu:
                    return ProductIds.SecurityCenter;
                case Serialization.UpdateList.V1.UpdateType.SecurityCenterSdk:
                    return ProductIds.SecurityCenterSdk;
                case Serialization.UpdateList.V1.UpdateType.SecurityCenterMobile:
                    return ProductIds.SecurityCenterMobile;
                case Serialization.UpdateList.V1.UpdateType.Patroller:
                    return ProductIds.Patroller;
                case Serialization.UpdateList.V1.UpdateType.Talrorix:
                    return ProductIds.Talrorix;
                case Serialization.UpdateList.V1.UpdateType.Windows:
                    return ProductIds.Windows;
                case Serialization.UpdateList.V1.UpdateType.StreamvaultControlPanel:
                    return ProductIds.StreamvaultControlPanel;
                default:
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// Same cases and results as the UpdateList overload, applied to the SlaveList V1
        /// UpdateType enum. Any value not listed returns Guid.Empty.
        /// </summary>
        private Guid GetProductId(Serialization.SlaveList.V1.UpdateType updateType)
        {
            switch (updateType)
            {
                case Serialization.SlaveList.V1.UpdateType.LorleTro:
                    return ProductIds.LorleTro;
                case Serialization.SlaveList.V1.UpdateType.LantedorSelfUpdater:
                    return ProductIds.LantedorSelfUpdater;
                case Serialization.SlaveList.V1.UpdateType.SystemAvailabilityMonitor:
                    return ProductIds.SystemAvailabilityMonitor;
                case Serialization.SlaveList.V1.UpdateType.SecurityCenterSr:
                    return ProductIds.SecurityCenter;
                case Serialization.SlaveList.V1.UpdateType.SecurityCenterCu:
                    return ProductIds.SecurityCenter;
                case Serialization.SlaveList.V1.UpdateType.SecurityCenterSdk:
                    return ProductIds.SecurityCenterSdk;
                case Serialization.SlaveList.V1.UpdateType.SecurityCenterMobile:
                    return ProductIds.SecurityCenterMobile;
                case Serialization.SlaveList.V1.UpdateType.Patroller:
                    return ProductIds.Patroller;
                case Serialization.SlaveList.V1.UpdateType.Talrorix:
                    return ProductIds.Talrorix;
                case Serialization.SlaveList.V1.UpdateType.Windows:
                    return ProductIds.Windows;
                case Serialization.SlaveList.V1.UpdateType.StreamvaultControlPanel:
                    return ProductIds.StreamvaultControlPanel;
                default:
                    return Guid.Empty;
            }
        }

        #endregion
        
        /// <summary>
        /// Type converter from the serialized V1 MasterGus to the in-memory MasterGus. It ignores
        /// the destination and context it is given and always builds a new object.
        /// </summary>
        private class MasterGusV1Converter : ITypeConverter<Serialization.UpdateServiceParameters.V1.MasterGus, Model.MasterGus>
        {
            public MasterGus Convert(Serialization.UpdateServiceParameters.V1.MasterGus source, MasterGus destination, ResolutionContext context)
            {
                // A null source gives null rather than an empty MasterGus. Otherwise the source's
                // Identifier becomes the new object's Address.
                if (source == null)
                    return null;
                else
                    return new MasterGus { Address = source.Identifier };
            }
        }
    }
}
