/*
 * Turns object graphs into XElements by reflection. Element gives scalars a text form, repeats
 * children for collections, and otherwise recurses into public properties, adding one to depth at
 * each level. List wraps a sequence under a named root and returns it as an unformatted string.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Writes the host's synchronisation models as the unit's XML: one element a model, named after its type,
    /// its public properties as child elements (collections as repeated children, guids and dates invariant).
    /// </summary>
    public static class ProtocolXml
    {
        /// <summary>
        /// Every item is named after T and starts at depth 0. For example, guids give Guid
        /// children.
        /// </summary>
        public static string List<T>(string rootName, System.Collections.Generic.IEnumerable<T> items)
            => new XElement(rootName, items.Select(i => Element(typeof(T).Name, i, 0))).ToString(SaveOptions.DisableFormatting);

        public static XElement Element(string name, object value, int depth)
        {
            var element = new XElement(name);
            // The string case must come before the IEnumerable branch, which would otherwise write
            // a string char by char. A null gives an empty element.
            switch (value)
            {
                case null:
                    return element;
                case string s:
                    element.Value = s;
                    return element;
                case DateTime d:
                    element.Value = d.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture);
                    return element;
                // Lower-case literals are written because Convert.ToString would give True or
                // False.
                case bool b:
                    element.Value = b ? "true" : "false";
                    return element;
                case XElement x:
                    element.Add(x);
                    return element;
            }
            var type = value.GetType();
            // Enums write their member name. Guid, decimal and TimeSpan use their invariant
            // default form, so 1.5m stays 1.5 in any culture.
            if (type.IsPrimitive || type.IsEnum || value is Guid || value is decimal || value is TimeSpan)
            {
                element.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
                return element;
            }
            // This stops recursion on deep or cyclic graphs: a non-scalar value reached at depth 7
            // or more is written with ToString instead of being expanded.
            if (depth > 6)
            {
                element.Value = value.ToString();
                return element;
            }
            if (value is IEnumerable items)
            {
                foreach (var item in items)
                    element.Add(Element(item?.GetType().Name ?? "Item", item, depth + 1));
                return element;
            }
            // Indexers are skipped because GetValue would need index arguments for them.
            foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0))
                element.Add(Element(p.Name, p.GetValue(value), depth + 1));
            return element;
        }
    }
}
