/*
 * Sets up AutoMapper conversions between serialized list documents and the in-memory model: server
 * lists, update lists and slave enrollment request lists. Each group pairs a whole-list converter,
 * which unwraps or builds the Items collection, with per-element maps that the converter calls
 * through the static Mapper. Update lists are handled in two stages: V1 documents are first
 * upgraded to V2, filtering out some update types, and V2 documents then map both ways to the
 * Updates model types. The three Configure methods only register maps and share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using TelroTo.Business.Model.Serialization.ServerList.V1;
using TelroTo.Business.Model.Serialization.UpdateList.V1;
using TelroTo.Business.Model.Serialization.UpdateList.V2;
using TelroTo.Business.Model.Updates;
using TelroTo.Business.Model.Serialization.SlaveEnrollmentRequestList.V1;
using PrerequisiteUpdate = TelroTo.Business.Model.Serialization.UpdateList.V2.PrerequisiteUpdate;
using UpdateOperation = TelroTo.Business.Model.Serialization.UpdateList.V2.UpdateOperation;
using UpdateResult = TelroTo.Business.Model.Serialization.UpdateList.V2.UpdateResult;
using WindowsUpdate = TelroTo.Business.Model.Serialization.UpdateList.V2.WindowsUpdate;

namespace TelroTo.Business.Model.AutoMapper
{
    public partial class SerializationAutoMapperProfile : Profile
    {
        /// <summary>
        /// Registers the server list maps in both directions; the list converters depend on the
        /// element maps registered at the end of this method.
        /// </summary>
        private void ConfigureServerListV1()
        {
            // ConvertUsing replaces member-by-member mapping, so the result is a new List built
            // from Items and nothing else on ServerList is read. An empty Items gives an empty
            // list, and a null Items makes Select throw ArgumentNullException. Each element goes
            // through the static Mapper, not the current mapping context, so the element map must
            // be in the configuration the static Mapper uses.
            CreateMap<ServerList, IEnumerable<Server>>()
                .ConvertUsing(list => list.Items.Select(Mapper.Map<Model.Serialization.ServerList.V1.Server, Server>).ToList());

            // Builds a new ServerList whose only populated member is Items; enumerating the source
            // here also materializes any lazy sequence passed in.
            CreateMap<IEnumerable<Server>, ServerList>()
                .ConvertUsing(list => new ServerList {Items = list.Select(Mapper.Map<Server, Model.Serialization.ServerList.V1.Server>).ToList()});

            // Element maps pair members by name in both directions.
            CreateMap<Model.Serialization.ServerList.V1.Server, Server>();
            CreateMap<Server, Model.Serialization.ServerList.V1.Server>();
        }

        /// <summary>
        /// Registers a V1-to-V2 upgrade path for update lists, then two-way maps between V2
        /// documents and the Updates model types.
        /// </summary>
        private void ConfigureUpdateListV2()
        {
            // Update types that the upgrade drops. For example, a V1 list whose items have the
            // types Firmware, None and one other type upgrades to a V2 list with a single item.
            List<Model.Serialization.UpdateList.V1.UpdateType> blackListedUpdateTypes = new List<Model.Serialization.UpdateList.V1.UpdateType> {Model.Serialization.UpdateList.V1.UpdateType.None, Model.Serialization.UpdateList.V1.UpdateType.DecisionSupportSystem, Model.Serialization.UpdateList.V1.UpdateType.Firmware};

            // Only Items is customised: the filter runs before mapping, so blacklisted V1 items
            // never reach the V1-to-V2 Update map. Other members of UpdateList still map by name.
            CreateMap<Model.Serialization.UpdateList.V1.UpdateList, Model.Serialization.UpdateList.V2.UpdateList>()
                .ForMember(dst => dst.Items, opt => opt.MapFrom((src, _) => src.Items
                .Where(x=>!blackListedUpdateTypes.Contains(x.Type))
                .Select(Mapper.Map<Model.Serialization.UpdateList.V1.Update, Model.Serialization.UpdateList.V2.Update>).ToList()));

            // ProductId is not copied by name but computed from the V1 Type through GetProductId.
            // Derived update maps inherit this rule because they use IncludeBase on this map.
            CreateMap<Model.Serialization.UpdateList.V1.Update, Model.Serialization.UpdateList.V2.Update>()
                .ForMember(x => x.ProductId, opt=>opt.MapFrom((src, _) => GetProductId(src.Type)));

            // Enum and value-type maps that the Update maps rely on for nested members with
            // matching names.
            CreateMap<Model.Serialization.UpdateList.V1.UpdateType, Model.Serialization.UpdateList.V2.UpdateType>();
            CreateMap<Model.Serialization.UpdateList.V1.UpdateSeverity, Model.Serialization.UpdateList.V2.UpdateSeverity>();
            CreateMap<Model.Serialization.UpdateList.V1.UpdateOptionsInformation, Model.Serialization.UpdateList.V2.UpdateOptionsInformation>();
            CreateMap<Model.Serialization.UpdateList.V1.UpdateOptions, Model.Serialization.UpdateList.V2.UpdateOptions>();
            CreateMap<Model.Serialization.UpdateList.V1.UpdateState, Model.Serialization.UpdateList.V2.UpdateState>();
            CreateMap<Model.Serialization.UpdateList.V1.UpdateOperation, Model.Serialization.UpdateList.V2.UpdateOperation>();
            CreateMap<Model.Serialization.UpdateList.V1.UpdateStatus, Model.Serialization.UpdateList.V2.UpdateStatus>();
            CreateMap<Model.Serialization.UpdateList.V1.UpdateResult, Model.Serialization.UpdateList.V2.UpdateResult>();
            CreateMap<Model.Serialization.UpdateList.V1.PrerequisiteUpdate, Model.Serialization.UpdateList.V2.PrerequisiteUpdate>();

            // IncludeBase lets a derived source instance, passed where the base Update map is
            // requested, come out as the matching derived V2 type and still get the base member
            // rules, including ProductId.
            CreateMap<Model.Serialization.UpdateList.V1.LantedorUpdate, Model.Serialization.UpdateList.V2.LantedorUpdate>().IncludeBase<Model.Serialization.UpdateList.V1.Update, Model.Serialization.UpdateList.V2.Update>();
            CreateMap<Model.Serialization.UpdateList.V1.MicrosoftUpdate, Model.Serialization.UpdateList.V2.MicrosoftUpdate>().IncludeBase<Model.Serialization.UpdateList.V1.Update, Model.Serialization.UpdateList.V2.Update>();
            // WindowsUpdate builds on the MicrosoftUpdate map, which in turn builds on Update, so
            // a V1 WindowsUpdate picks up the rules of both ancestors.
            CreateMap<Model.Serialization.UpdateList.V1.WindowsUpdate, Model.Serialization.UpdateList.V2.WindowsUpdate>().IncludeBase<Model.Serialization.UpdateList.V1.MicrosoftUpdate, Model.Serialization.UpdateList.V2.MicrosoftUpdate>();

            // Same list-unwrapping pattern as the server list. Per element, the included derived
            // maps below choose the concrete Updates type from the runtime type of each V2 item.
            CreateMap<Model.Serialization.UpdateList.V2.UpdateList, IEnumerable<Updates.Update>>()
                .ConvertUsing(list => list.Items.Select(Mapper.Map<Model.Serialization.UpdateList.V2.Update, Updates.Update>).ToList());

            CreateMap<IEnumerable<Updates.Update>, Model.Serialization.UpdateList.V2.UpdateList>()
                .ConvertUsing(list => new Model.Serialization.UpdateList.V2.UpdateList {Items = list.Select(Mapper.Map<Updates.Update, Model.Serialization.UpdateList.V2.Update>).ToList()});

            // Plain name-matched maps in both directions. No filtering or ProductId rule applies
            // between V2 and the model.
            CreateMap<Model.Serialization.UpdateList.V2.Update, Updates.Update>();
            CreateMap<Updates.Update, Model.Serialization.UpdateList.V2.Update>();
            CreateMap<Model.Serialization.UpdateList.V2.UpdateType, Updates.UpdateType>();
            CreateMap<Updates.UpdateType, Model.Serialization.UpdateList.V2.UpdateType>();
            CreateMap<Model.Serialization.UpdateList.V2.UpdateSeverity, Updates.UpdateSeverity>();
            CreateMap<Updates.UpdateSeverity, Model.Serialization.UpdateList.V2.UpdateSeverity>();
            CreateMap<Model.Serialization.UpdateList.V2.UpdateOptionsInformation, Updates.UpdateOptionsInformation>();
            CreateMap<Updates.UpdateOptionsInformation, Model.Serialization.UpdateList.V2.UpdateOptionsInformation>();
            CreateMap<Model.Serialization.UpdateList.V2.UpdateOptions, Updates.UpdateOptions>();
            CreateMap<Updates.UpdateOptions, Model.Serialization.UpdateList.V2.UpdateOptions>();
            CreateMap<Model.Serialization.UpdateList.V2.UpdateState, Updates.UpdateState>();
            CreateMap<Updates.UpdateState, Model.Serialization.UpdateList.V2.UpdateState>();
            CreateMap<Model.Serialization.UpdateList.V2.UpdateOperation, Updates.UpdateOperation>();
            CreateMap<Updates.UpdateOperation, Model.Serialization.UpdateList.V2.UpdateOperation>();
            CreateMap<Model.Serialization.UpdateList.V2.UpdateStatus, Updates.UpdateStatus>();
            CreateMap<Updates.UpdateStatus, Model.Serialization.UpdateList.V2.UpdateStatus>();
            CreateMap<Model.Serialization.UpdateList.V2.UpdateResult, Updates.UpdateResult>();
            CreateMap<Updates.UpdateResult, Model.Serialization.UpdateList.V2.UpdateResult>();
            CreateMap<Model.Serialization.UpdateList.V2.PrerequisiteUpdate, Updates.PrerequisiteUpdate>();
            CreateMap<Updates.PrerequisiteUpdate, Model.Serialization.UpdateList.V2.PrerequisiteUpdate>();

            // Each derived type has a map in both directions with IncludeBase, so a round trip
            // from V2 to the model and back keeps the concrete subtype.
            CreateMap<Model.Serialization.UpdateList.V2.LantedorUpdate, Updates.LantedorUpdate>().IncludeBase<Model.Serialization.UpdateList.V2.Update, Updates.Update>();
            CreateMap<Updates.LantedorUpdate, Model.Serialization.UpdateList.V2.LantedorUpdate>().IncludeBase<Updates.Update, Model.Serialization.UpdateList.V2.Update>();
            CreateMap<Model.Serialization.UpdateList.V2.MicrosoftUpdate, Updates.MicrosoftUpdate>().IncludeBase<Model.Serialization.UpdateList.V2.Update, Updates.Update>();
            CreateMap<Updates.MicrosoftUpdate, Model.Serialization.UpdateList.V2.MicrosoftUpdate>().IncludeBase<Updates.Update, Model.Serialization.UpdateList.V2.Update>();
            CreateMap<Model.Serialization.UpdateList.V2.WindowsUpdate, Updates.WindowsUpdate>().IncludeBase<Model.Serialization.UpdateList.V2.MicrosoftUpdate, Updates.MicrosoftUpdate>();
            CreateMap<Updates.WindowsUpdate, Model.Serialization.UpdateList.V2.WindowsUpdate>().IncludeBase<Updates.MicrosoftUpdate, Model.Serialization.UpdateList.V2.MicrosoftUpdate>();
            // GenericUpdate has maps only between V2 and the model types.
            CreateMap<Model.Serialization.UpdateList.V2.GenericUpdate, Updates.GenericUpdate>().IncludeBase<Model.Serialization.UpdateList.V2.Update, Updates.Update>();
            CreateMap<Updates.GenericUpdate, Model.Serialization.UpdateList.V2.GenericUpdate>().IncludeBase<Updates.Update, Model.Serialization.UpdateList.V2.Update>();
        }

        /// <summary>
        /// Registers the slave enrollment request list maps; these follow the same list-converter
        /// and element-map pattern as the server list.
        /// </summary>
        private void ConfigureSlaveEnrollmentRequestListV1()
        {
            // Null Items throws here just as in the other list converters; an empty Items gives an
            // empty list.
            CreateMap<SlaveEnrollmentRequestList, IEnumerable<SlaveEnrollmentRequest>>()
                .ConvertUsing(list => list.Items.Select(Mapper.Map<Model.Serialization.SlaveEnrollmentRequestList.V1.SlaveEnrollmentRequest, SlaveEnrollmentRequest>).ToList());

            CreateMap<IEnumerable<SlaveEnrollmentRequest>, SlaveEnrollmentRequestList>()
                .ConvertUsing(list => new SlaveEnrollmentRequestList { Items = list.Select(Mapper.Map<SlaveEnrollmentRequest, Model.Serialization.SlaveEnrollmentRequestList.V1.SlaveEnrollmentRequest>).ToList() });

            // Certificate and IsLocal are skipped when reading a serialized request, so they keep
            // whatever the new SlaveEnrollmentRequest instance starts with. Callers must fill them
            // in afterwards if they are needed.
            CreateMap<Model.Serialization.SlaveEnrollmentRequestList.V1.SlaveEnrollmentRequest, SlaveEnrollmentRequest>()
                .ForMember(x => x.Certificate, opt => opt.Ignore())
                .ForMember(x => x.IsLocal, opt => opt.Ignore());

            // Writing back maps by name with no ignores, so only members that also exist on the
            // serialized request are emitted.
            CreateMap<SlaveEnrollmentRequest, Model.Serialization.SlaveEnrollmentRequestList.V1.SlaveEnrollmentRequest>();
        }
    }
}
