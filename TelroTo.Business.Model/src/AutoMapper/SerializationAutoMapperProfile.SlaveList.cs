/*
 * Registers AutoMapper maps for slave lists in two stages: V1 serialized lists are upgraded to the
 * V2 serialized types, and V2 types are mapped in both directions to the model types (Slave, Gus,
 * Products, Updates, Alerts, Common enums). Loading old data therefore runs V1 to V2 and then V2
 * to model, while saving goes from model to V2 only. Several conversions call the static Mapper
 * inside lambdas, so they work only once that static instance is configured with this profile.
 * Derived types reuse their base type's member rules through IncludeBase.
 */
using System.Collections.Generic;
using System.Linq;

using AutoMapper;

using TelroTo.Business.Model.Serialization.SlaveList.V2;
using TelroTo.Common;

using GusType = TelroTo.Business.Model.Serialization.SlaveList.V2.GusType;
using UpdateServiceState = TelroTo.Business.Model.Serialization.SlaveList.V2.UpdateServiceState;


namespace TelroTo.Business.Model.AutoMapper
{
	public partial class SerializationAutoMapperProfile : Profile
	{
		/// <summary>
		/// Called as part of building the partial profile; it only declares maps, and all filtering
		/// and conversion happens later, when a map is executed.
		/// </summary>
		private void ConfigureSlaveListV2()
		{
			// Products whose V1 type is in this list are dropped when a V1 Gus is upgraded. For
			// example, three V1 products where one has type Firmware give two V2 products.
			var blackListedProductTypes = new List<Serialization.SlaveList.V1.ProductType>
			{
				Serialization.SlaveList.V1.ProductType.None,
				Serialization.SlaveList.V1.ProductType.DecisionSupportSystem,
				Serialization.SlaveList.V1.ProductType.Firmware
			};

			// Mirrors the product blacklist for updates, so updates of type None,
			// DecisionSupportSystem or Firmware are left out of the V2 Updates list.
			var blackListedUpdateTypes = new List<Serialization.SlaveList.V1.UpdateType>
			{
				Serialization.SlaveList.V1.UpdateType.None,
				Serialization.SlaveList.V1.UpdateType.DecisionSupportSystem,
				Serialization.SlaveList.V1.UpdateType.Firmware
			};

			// SlaveList (for previous versions)
			this.CreateMap<Serialization.SlaveList.V1.SlaveList, SlaveList>()
			    .ForMember(dst => dst.Items, opt => opt.MapFrom((src, _) => src.Items.Select(Mapper.Map<Serialization.SlaveList.V1.Slave, Serialization.SlaveList.V2.Slave>).ToList()));

			// Gus (Abstract)
			this.CreateMap<Serialization.SlaveList.V1.Gus, Serialization.SlaveList.V2.Gus>()
			    .ForMember(dst => dst.Products, opt => opt.MapFrom((src, _) =>
			    {
				    // Filters before mapping, so a blacklisted product never reaches the V1-to-V2
				    // Product map and never calls GetProductId. A null Products collection makes
				    // Where throw rather than yield an empty list.
				    return src.Products.Where(
					                    x => !blackListedProductTypes.Contains(x.Type))
				              .Select(Mapper.Map<Serialization.SlaveList.V1.Product, Product>).ToList();
			    }))
			    .ForMember(dst => dst.Updates, opt => opt.MapFrom((src, _) =>
			    {
				    // Same filter-then-map sequence as for products. The result is a new list, so
				    // the V1 Updates collection is left unchanged.
				    return src.Updates.Where(x => !blackListedUpdateTypes.Contains(x.Type))
				              .Select(Mapper.Map<Serialization.SlaveList.V1.Update, Update>).ToList();
			    }))
			    .ForMember(x => x.Alerts, opt => opt.MapFrom(y => new List<Alert>()));

			// Enum maps needed so that the V1 Gus members holding these enums can be converted
			// when the Gus map runs.
			this.CreateMap<Serialization.SlaveList.V1.GusType, GusType>();
			this.CreateMap<Serialization.SlaveList.V1.UpdateServiceState, UpdateServiceState>();

			// Slave (Concrete)
			this.CreateMap<Serialization.SlaveList.V1.Slave, Serialization.SlaveList.V2.Slave>()
			    .IncludeBase<Serialization.SlaveList.V1.Gus, Serialization.SlaveList.V2.Gus>();

			// In the Product and Update maps that follow, V2 Product.Id and Update.ProductId are
			// computed by GetProductId from the V1 Type rather than copied. Through IncludeBase,
			// SecurityCenter, Windows, WindowsUpdate and the other derived types inherit that
			// rule.
			this.CreateMap<Serialization.SlaveList.V1.SlaveEnrollmentState, Serialization.SlaveList.V2.SlaveEnrollmentState>();

			// Product (Abstract)
			this.CreateMap<Serialization.SlaveList.V1.Product, Product>()
			    .ForMember(dst => dst.Id,
			               opt => opt.MapFrom((product, _) => GetProductId(product.Type)));

			// LantedorProduct (Abstract)
			this.CreateMap<Serialization.SlaveList.V1.LantedorProduct, LantedorProduct>()
			    .IncludeBase<Serialization.SlaveList.V1.Product, Product>();

			// SecurityCenter (Concrete)
			this.CreateMap<Serialization.SlaveList.V1.SecurityCenter, SecurityCenter>()
			    .IncludeBase<Serialization.SlaveList.V1.LantedorProduct, LantedorProduct>();

			// MicrosoftProduct (Abstract)
			this.CreateMap<Serialization.SlaveList.V1.MicrosoftProduct, MicrosoftProduct>()
			    .IncludeBase<Serialization.SlaveList.V1.Product, Product>();

			// Windows (Abstract)
			this.CreateMap<Serialization.SlaveList.V1.Windows, Windows>()
			    .IncludeBase<Serialization.SlaveList.V1.MicrosoftProduct, MicrosoftProduct>();

			// Update (Abstract)
			this.CreateMap<Serialization.SlaveList.V1.Update, Update>()
			    .ForMember(x => x.ProductId, opt => opt.MapFrom((src, _) => GetProductId(src.Type)));

			// LantedorUpdate (Abstract)
			this.CreateMap<Serialization.SlaveList.V1.LantedorUpdate, LantedorUpdate>()
			    .IncludeBase<Serialization.SlaveList.V1.Update, Update>();

			// MicrosoftUpdate (Abstract)
			this.CreateMap<Serialization.SlaveList.V1.MicrosoftUpdate, MicrosoftUpdate>()
			    .IncludeBase<Serialization.SlaveList.V1.Update, Update>();

			// WindowsUpdate (Concrete)
			this.CreateMap<Serialization.SlaveList.V1.WindowsUpdate, WindowsUpdate>()
			    .IncludeBase<Serialization.SlaveList.V1.MicrosoftUpdate, MicrosoftUpdate>();

			// Value and enum maps used for nested members of V1 updates. Without them, converting
			// a V1 update that holds these types would fail.
			this.CreateMap<Serialization.SlaveList.V1.UpdateSeverity, UpdateSeverity>();
			this.CreateMap<Serialization.SlaveList.V1.UpdateOptionsInformation, UpdateOptionsInformation>();
			this.CreateMap<Serialization.SlaveList.V1.UpdateOptions, UpdateOptions>();
			this.CreateMap<Serialization.SlaveList.V1.PrerequisiteUpdate, PrerequisiteUpdate>();
			this.CreateMap<Serialization.SlaveList.V1.UpdateState, UpdateState>();
			this.CreateMap<Serialization.SlaveList.V1.UpdateOperation, UpdateOperation>();
			this.CreateMap<Serialization.SlaveList.V1.UpdateStatus, UpdateStatus>();
			this.CreateMap<Serialization.SlaveList.V1.UpdateResult, UpdateResult>();
			this.CreateMap<Serialization.SlaveList.V1.UpdateType, UpdateType>();

			// SlaveList
			this.CreateMap<SlaveList, IEnumerable<Slave>>()
			    .ConvertUsing(list => list.Items.Select(Mapper.Map<Serialization.SlaveList.V2.Slave, Slave>).ToList());

			// Both SlaveList conversions use ConvertUsing, so AutoMapper does no member-by-member
			// mapping. Each item goes through the Slave map, and this direction always creates a
			// new SlaveList wrapper whose Items is a fresh list.
			this.CreateMap<IEnumerable<Slave>, SlaveList>()
			    .ConvertUsing(list => new SlaveList { Items = list.Select(Mapper.Map<Slave, Serialization.SlaveList.V2.Slave>).ToList() });

			// Gus (Abstract)
			this.CreateMap<Serialization.SlaveList.V2.Gus, Gus>()
			    .ForMember(x => x.State, opt => opt.Ignore());

			// When reading V2 into a model Gus, State is ignored, so it is never filled from
			// serialized data. The model-to-V2 direction maps members by name with no exceptions.
			this.CreateMap<Gus, Serialization.SlaveList.V2.Gus>();
			// Paired maps let GusType and UpdateServiceState members convert in both directions
			// between V2 and the Common enums.
			this.CreateMap<GusType, Common.GusType>();
			this.CreateMap<Common.GusType, GusType>();
			this.CreateMap<UpdateServiceState, Common.UpdateServiceState>();
			this.CreateMap<Common.UpdateServiceState, UpdateServiceState>();

			// Slave (Concrete)
			this.CreateMap<Serialization.SlaveList.V2.Slave, Slave>()
			    .IncludeBase<Serialization.SlaveList.V2.Gus, Gus>()
			    .ForMember(dst => dst.ConnectionState, opt => opt.Ignore())
			    .ForMember(dst => dst.ConnectionStatus, opt => opt.Ignore());

			// Writing a model Slave back to V2 reuses the Gus rules. ConnectionState and
			// ConnectionStatus are ignored only when reading V2, so they are runtime values that
			// are not restored from a saved list.
			this.CreateMap<Slave, Serialization.SlaveList.V2.Slave>()
			    .IncludeBase<Gus, Serialization.SlaveList.V2.Gus>();
			// Enrollment state is mapped in both directions so it survives a save and load.
			this.CreateMap<Serialization.SlaveList.V2.SlaveEnrollmentState, SlaveEnrollmentState>();
			this.CreateMap<SlaveEnrollmentState, Serialization.SlaveList.V2.SlaveEnrollmentState>();

			// Product (Abstract)
			this.CreateMap<Product, Products.Product>();
			// Reverse product maps turn model products into V2 products for saving. Each derived
			// map below includes its base, so Product-level members are configured in one place.
			this.CreateMap<Products.Product, Product>();

			// LantedorProduct (Abstract)
			this.CreateMap<LantedorProduct, Products.LantedorProduct>()
			    .IncludeBase<Product, Products.Product>()
			    .ForMember(product => product.InstallLocation, opt => opt.Ignore());

			// InstallLocation on the model LantedorProduct is ignored when reading V2, so it is
			// not set from the serialized list.
			this.CreateMap<Products.LantedorProduct, LantedorProduct>()
			    .IncludeBase<Products.Product, Product>();

			// SecurityCenter (Concrete)
			this.CreateMap<SecurityCenter, Products.SecurityCenter>()
			    .IncludeBase<LantedorProduct, Products.LantedorProduct>();

			// SecurityCenter maps in both directions, inheriting the LantedorProduct and Product
			// rules.
			this.CreateMap<Products.SecurityCenter, SecurityCenter>()
			    .IncludeBase<Products.LantedorProduct, LantedorProduct>();

			// MicrosoftProduct (Abstract)
			this.CreateMap<MicrosoftProduct, Products.MicrosoftProduct>()
			    .IncludeBase<Product, Products.Product>();

			// MicrosoftProduct is mapped both ways so that Windows, which derives from it,
			// inherits its rules.
			this.CreateMap<Products.MicrosoftProduct, MicrosoftProduct>()
			    .IncludeBase<Products.Product, Product>();

			// Windows (Abstract)
			this.CreateMap<Windows, Products.Windows>()
			    .IncludeBase<MicrosoftProduct, Products.MicrosoftProduct>();

			// Windows maps in both directions through the MicrosoftProduct and Product base maps.
			this.CreateMap<Products.Windows, Windows>()
			    .IncludeBase<Products.MicrosoftProduct, MicrosoftProduct>();

			// GenericProduct (Concrete)
			this.CreateMap<GenericProduct, Products.GenericProduct>()
			    .IncludeBase<Product, Products.Product>()
			    .ForMember(product => product.InstallLocation, opt => opt.Ignore());

			// As with LantedorProduct, InstallLocation on the model GenericProduct is not filled
			// from V2.
			this.CreateMap<Products.GenericProduct, GenericProduct>()
			    .IncludeBase<Products.Product, Product>();

			// Update (Abstract)
			this.CreateMap<Update, Updates.Update>();
			// Update maps have no member overrides, so members are copied by name in both
			// directions.
			this.CreateMap<Updates.Update, Update>();

			// LantedorUpdate (Abstract)
			this.CreateMap<LantedorUpdate, Updates.LantedorUpdate>()
			    .IncludeBase<Update, Updates.Update>();

			// LantedorUpdate inherits only the base Update mapping, in both directions.
			this.CreateMap<Updates.LantedorUpdate, LantedorUpdate>()
			    .IncludeBase<Updates.Update, Update>();

			// MicrosoftUpdate (Abstract)
			this.CreateMap<MicrosoftUpdate, Updates.MicrosoftUpdate>()
			    .IncludeBase<Update, Updates.Update>();

			// MicrosoftUpdate sits between Update and WindowsUpdate, so WindowsUpdate picks up
			// both levels of rules.
			this.CreateMap<Updates.MicrosoftUpdate, MicrosoftUpdate>()
			    .IncludeBase<Updates.Update, Update>();

			// WindowsUpdate (Concrete)
			this.CreateMap<WindowsUpdate, Updates.WindowsUpdate>()
			    .IncludeBase<MicrosoftUpdate, Updates.MicrosoftUpdate>();

			// WindowsUpdate maps in both directions through the MicrosoftUpdate and Update base
			// maps.
			this.CreateMap<Updates.WindowsUpdate, WindowsUpdate>()
			    .IncludeBase<Updates.MicrosoftUpdate, MicrosoftUpdate>();

			// GenericUpdate (Concrete)
			this.CreateMap<GenericUpdate, Updates.GenericUpdate>()
			    .IncludeBase<Update, Updates.Update>();

			// GenericUpdate maps in both directions through the base Update map.
			this.CreateMap<Updates.GenericUpdate, GenericUpdate>()
			    .IncludeBase<Updates.Update, Update>();

			// UpdateSeverity
			this.CreateMap<UpdateSeverity, Updates.UpdateSeverity>();
			// Severity converts both ways so Update members of this type map.
			this.CreateMap<Updates.UpdateSeverity, UpdateSeverity>();

			// UpdateOptionsInformation
			this.CreateMap<UpdateOptionsInformation, Updates.UpdateOptionsInformation>();
			// Options information converts both ways as a nested Update member.
			this.CreateMap<Updates.UpdateOptionsInformation, UpdateOptionsInformation>();

			// UpdateOptions
			this.CreateMap<UpdateOptions, Updates.UpdateOptions>();
			// Update options convert both ways for the same reason.
			this.CreateMap<Updates.UpdateOptions, UpdateOptions>();

			// PrerequisiteUpdate
			this.CreateMap<PrerequisiteUpdate, Updates.PrerequisiteUpdate>();
			// Prerequisite updates are mapped both ways so nested prerequisite members convert.
			this.CreateMap<Updates.PrerequisiteUpdate, PrerequisiteUpdate>();

			// UpdateState
			this.CreateMap<UpdateState, Updates.UpdateState>();
			// Update state converts in both directions.
			this.CreateMap<Updates.UpdateState, UpdateState>();

			// UpdateOperation
			this.CreateMap<UpdateOperation, Updates.UpdateOperation>();
			// Update operation converts in both directions.
			this.CreateMap<Updates.UpdateOperation, UpdateOperation>();

			// UpdateStatus
			this.CreateMap<UpdateStatus, Updates.UpdateStatus>();
			// Update status converts in both directions.
			this.CreateMap<Updates.UpdateStatus, UpdateStatus>();

			// UpdateResult
			this.CreateMap<UpdateResult, Updates.UpdateResult>();
			// Update result converts in both directions.
			this.CreateMap<Updates.UpdateResult, UpdateResult>();

			// UpdateType
			this.CreateMap<UpdateType, Updates.UpdateType>();
			// V2 UpdateType converts both ways to the model enum.
			this.CreateMap<Updates.UpdateType, UpdateType>();

			// AlertLevel
			this.CreateMap<AlertLevel, Alerts.AlertLevel>();
			// Alert levels are mapped in both directions so Alert members of this type convert.
			this.CreateMap<Alerts.AlertLevel, AlertLevel>();

			// Alert
			this.CreateMap<Alert, Alerts.Alert>();
			// Alerts map in both directions. A Gus upgraded from V1 carries an empty Alerts list,
			// so these maps then produce an empty list rather than null.
			this.CreateMap<Alerts.Alert, Alert>();
		}
	}
}
