// Stand-in for the product's F# XML mapper: writes a value as an XML element, its public properties as child elements.
namespace Lantedor.FSharp.Mappers

open System
open System.Collections
open System.Globalization
open System.Reflection
open System.Xml.Linq

module XmlMapper =

    let rec private format (name: string) (value: obj) (depth: int) : XElement =
        let element = XElement(XName.Get name)
        match value with
        | null -> ()
        | :? XNode as node -> element.Add(node)
        | :? string | :? decimal | :? Guid | :? TimeSpan ->
            element.Value <- Convert.ToString(value, CultureInfo.InvariantCulture)
        | :? DateTime as time -> element.Value <- time.ToString("o", CultureInfo.InvariantCulture)
        | _ when value.GetType().IsPrimitive || value.GetType().IsEnum ->
            element.Value <- Convert.ToString(value, CultureInfo.InvariantCulture)
        | _ when depth > 8 -> element.Value <- value.ToString()
        | :? IEnumerable as items ->
            for item in items do
                let itemName = if isNull item then "Item" else item.GetType().Name
                element.Add(format itemName item (depth + 1))
        | _ ->
            for p in value.GetType().GetProperties(BindingFlags.Public ||| BindingFlags.Instance) do
                if p.GetIndexParameters().Length = 0 then
                    element.Add(format p.Name (p.GetValue(value)) (depth + 1))
        element

    type XmlMapper<'T> =
        static member StaticFormat(elementName: string, value: 'T) : XElement = format elementName (box value) 0
