using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.UI
{
    /// <summary>
    /// Some helper methods for diffentiating BusinessObjects.
    /// </summary>
    public class BODifferUtil
    {
        /// <summary>
        /// Generate a diffrentiable BODiffer Elements from an XML representation of a BusinessObject.
        /// i.e. Creates leaves of Comparison Trees.
        /// </summary>
        /// <param name="parent">The parent of the element</param>
        /// <param name="root">The XML representation of the businessObject</param>
        /// <param name="subElementsName">The path of the tree (i.e. where should other trees of the same type be looked for in the business object)</param>
        /// <param name="subElementsType">The type of elements to clone. Must be a subclass of BODiffer.Element</param>
        /// <param name="subElementsMaxCount">The max possible occurrences found for the type under loop</param>
        /// <param name="minOccurrences">The least occurrences the type under loop must be found</param>
        /// <returns>A List of Elements that are a complete copy of the passed type, but child of defined parent.</returns>
        public static IEnumerable<BODiffer.Element> Generate(BODiffer.Element parent, XElement root, string subElementsName, System.Type subElementsType, int? subElementsMaxCount = null, int? minOccurrences = null)
        {
            // Throws before any XML is read, so a wrong type fails even when root has no matching
            // children.
            if (!subElementsType.IsSubclassOf(typeof(BODiffer.Element)))
            {
                throw new Exception(String.Format("{0} is not a subtype of {1}", subElementsType.FullName, typeof(BODiffer.Element).FullName));
            }

            // Only direct children named subElementsName are taken; the sequence is lazy and is
            // enumerated again by Count and by the caller.
            var  elements = root.Elements(subElementsName).Select(element => element);

            if (subElementsMaxCount != null)
            {
                var subElementsCount = elements.Count();
                // A negative max always throws, even for zero matches; a max of 0 allows only an
                // empty result.
                if (!(subElementsMaxCount >= 0 && subElementsCount <= subElementsMaxCount))
                {
                    throw new Exception(String.Format("{0} Element is seen {1} times", subElementsName, subElementsCount));
                }
            }

            if (minOccurrences != null && elements.Count() < minOccurrences)
            {
                throw new Exception(String.Format("{0} Element is seen {1} times", subElementsName, elements.Count()));
            }

            // Each element is built through a constructor taking (parent, XElement); a type
            // without one fails only when the result is enumerated, not here.
            return elements.Select(u => (BODiffer.Element)Activator.CreateInstance(subElementsType, parent, u));
        }
    }
}
