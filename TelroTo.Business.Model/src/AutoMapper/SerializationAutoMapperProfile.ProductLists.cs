/*
 * Registers AutoMapper maps that move product data between serialized file formats and the
 * business model. Blueprint lists convert both ways between the V1 serialized list and model
 * blueprints, item by item. Product lists are upgraded from V1 to V2 by dropping some product
 * types and deriving each Id from the type. V2 lists then convert both ways with model products.
 * Derived maps reuse base rules through IncludeBase, and the list converters depend on the
 * per-item maps resolving through Mapper at conversion time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using TelroTo.Business.Model.Products;
using ProductBlueprintList = TelroTo.Business.Model.Serialization.ProductBlueprintList.V1.ProductBlueprintList;
using ProductType = TelroTo.Business.Model.Serialization.ProductList.V1.ProductType;
using GenericProduct = TelroTo.Business.Model.Serialization.ProductList.V2.GenericProduct;
using LantedorProduct = TelroTo.Business.Model.Serialization.ProductList.V2.LantedorProduct;
using MicrosoftProduct = TelroTo.Business.Model.Serialization.ProductList.V2.MicrosoftProduct;
using ProductList = TelroTo.Business.Model.Serialization.ProductList.V2.ProductList;
using SecurityCenter = TelroTo.Business.Model.Serialization.ProductList.V2.SecurityCenter;
using Windows = TelroTo.Business.Model.Serialization.ProductList.V2.Windows;

namespace TelroTo.Business.Model.AutoMapper
{
    public partial class SerializationAutoMapperProfile : Profile
    {
        /// <summary>
        /// Both directions build a new List, so an empty Items gives an empty result rather than
        /// null.
        /// </summary>
        private void ConfigureProductBlueprintListV1()
        {
            // Each item goes through the item map registered below, and ToList makes the result a
            // materialized list rather than a lazy query.
            CreateMap<ProductBlueprintList, IEnumerable<ProductBlueprint>>().ConvertUsing((list) => list.Items.Select(Mapper.Map<Serialization.ProductBlueprintList.V1.ProductBlueprint, ProductBlueprint>).ToList());
            CreateMap<IEnumerable<ProductBlueprint>, ProductBlueprintList>().ConvertUsing((list) => new ProductBlueprintList { Items = list.Select(Mapper.Map<ProductBlueprint, Serialization.ProductBlueprintList.V1.ProductBlueprint>).ToList() });
            // Blueprint members are matched by name with no custom rules.
            CreateMap<Serialization.ProductBlueprintList.V1.ProductBlueprint, ProductBlueprint>();
            CreateMap<ProductBlueprint, Serialization.ProductBlueprintList.V1.ProductBlueprint>();
        }

        private void ConfigureProductListV2()
        {
            // Items of these types are dropped when a V1 list is upgraded. For example, a V1 list
            // holding one None item, one Firmware item and one item of another type becomes a V2
            // list with just that last item.
            var blackListedProductTypes = new List<ProductType>
            {
                ProductType.None,
                ProductType.DecisionSupportSystem,
                ProductType.Firmware
            };

            // Filtering happens before mapping, so excluded items never reach GetProductId.
            // Because the derived maps below include this base map, an item whose runtime type is
            // a V1 subclass is mapped to its matching V2 subclass.
            CreateMap<Serialization.ProductList.V1.ProductList, Serialization.ProductList.V2.ProductList>().ForMember(dst => dst.Items, opt => opt.MapFrom((src, _) => src.Items.Where(x => !blackListedProductTypes.Contains(x.Type)).Select(Mapper.Map<Serialization.ProductList.V1.Product, Serialization.ProductList.V2.Product>).ToList()));

            // Id is not copied from the source but computed from the V1 type. Other members are
            // matched by name.
            CreateMap<Serialization.ProductList.V1.Product, Serialization.ProductList.V2.Product>().ForMember(dst => dst.Id, opt => opt.MapFrom((product, _) => GetProductId(product.Type)));

            // IncludeBase carries the computed Id rule into this subclass map.
            CreateMap<Serialization.ProductList.V1.LantedorProduct, LantedorProduct>().IncludeBase<Serialization.ProductList.V1.Product, Serialization.ProductList.V2.Product>();

            // This chains through the Lantedor map and so also through the base product map.
            CreateMap<Serialization.ProductList.V1.SecurityCenter, SecurityCenter>().IncludeBase<Serialization.ProductList.V1.LantedorProduct, LantedorProduct>();
            CreateMap<Serialization.ProductList.V1.MicrosoftProduct, MicrosoftProduct>().IncludeBase<Serialization.ProductList.V1.Product, Serialization.ProductList.V2.Product>();

            CreateMap<Serialization.ProductList.V1.Windows, Windows>().IncludeBase<Serialization.ProductList.V1.MicrosoftProduct, MicrosoftProduct>();

            // Each item is mapped at its runtime type through the derived maps below, so
            // subclasses keep their model subclass.
            CreateMap<ProductList, IEnumerable<Model.Products.Product>>().ConvertUsing((list) => list.Items.Select(Mapper.Map<Serialization.ProductList.V2.Product, Model.Products.Product>).ToList());
            CreateMap<IEnumerable<Model.Products.Product>, ProductList>().ConvertUsing((list) => new ProductList { Items = list.Select(Mapper.Map<Model.Products.Product, Serialization.ProductList.V2.Product>).ToList() });
            CreateMap<Serialization.ProductList.V2.Product, Model.Products.Product>();
            CreateMap<Model.Products.Product, Serialization.ProductList.V2.Product>();
            // InstallLocation keeps whatever value the model object starts with, because this map
            // never sets it. The reverse map below has no such rule.
            CreateMap<LantedorProduct, TelroTo.Business.Model.Products.LantedorProduct>().IncludeBase<Serialization.ProductList.V2.Product, Model.Products.Product>().ForMember(product => product.InstallLocation, opt => opt.Ignore());
            CreateMap<TelroTo.Business.Model.Products.LantedorProduct, LantedorProduct>().IncludeBase<Model.Products.Product, Serialization.ProductList.V2.Product>();

            // Including the Lantedor map also applies its InstallLocation ignore to security
            // center items.
            CreateMap<SecurityCenter, Model.Products.SecurityCenter>().IncludeBase<LantedorProduct, Model.Products.LantedorProduct>();
            CreateMap<Model.Products.SecurityCenter, SecurityCenter>().IncludeBase<TelroTo.Business.Model.Products.LantedorProduct, LantedorProduct>();

            CreateMap<MicrosoftProduct, Model.Products.MicrosoftProduct>().IncludeBase<Serialization.ProductList.V2.Product, Model.Products.Product>();
            CreateMap<Model.Products.MicrosoftProduct, MicrosoftProduct>().IncludeBase<Model.Products.Product, Serialization.ProductList.V2.Product>();
            // This chains through the Microsoft product map and then the base product map.
            CreateMap<Windows, Model.Products.Windows>().IncludeBase<MicrosoftProduct, Model.Products.MicrosoftProduct>();
            CreateMap<Model.Products.Windows, Windows>().IncludeBase<Model.Products.MicrosoftProduct, MicrosoftProduct>();
            // As with Lantedor products, InstallLocation is never filled from the file.
            CreateMap<GenericProduct, Model.Products.GenericProduct>().IncludeBase<Serialization.ProductList.V2.Product, Model.Products.Product>().ForMember(product => product.InstallLocation, opt => opt.Ignore());
            // The reverse direction has no ignore, so members are matched by name.
            CreateMap<Model.Products.GenericProduct, GenericProduct>().IncludeBase<Model.Products.Product, Serialization.ProductList.V2.Product>();
        }
    }
}
