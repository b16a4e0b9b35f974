/*
 * Compares two trees of elements built from XML and reports their differences as Change records.
 * Each Element takes its name from an XElement and keeps a parent link and a child list, and
 * elements without children also take the XML text as their Value. Comparison recurses from a
 * node: elements with children look up each child in the other side through Find, report missing
 * ones as removed, recurse into matches, and report unmatched right-side children as added, while
 * leaves compare only their Value. ToString flags the element being printed, writes its ancestor
 * chain and then its subtree, and clears the flag afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.UI
{
    public abstract class BODiffer
    {
        public abstract class Element : IComparableElement
        {
            /// <summary>
            /// True only while this element's own ToString runs; the print methods read it to mark
            /// this element with "[ * ] " and to keep its line from being written twice.
            /// </summary>
            protected bool m_printCaller;

            /// <summary>
            /// Children starts empty and Value stays null here; only the leaf constructor fills
            /// Value from the XML.
            /// </summary>
            public Element(Element parent, XElement element)
            {
                Parent = parent;
                Name = element.Name.ToString();
                Children = new List<Element>();
            }

            public abstract Element Find(Element element);

            public abstract IEnumerable<Change> Compare(Element rhs);

            protected Element Parent
            {
                get;
                set;
            }

            public string Name
            {
                get;
                private set;
            }

            public List<Element> Children
            {
                get;
                private set;
            }

            public string Value
            {
                get;
                set;
            }

            /// <summary>
            /// Recurses to the root first, so lines run from root down to this element, four spaces
            /// deeper per level. With two ancestors, the root prints at 0 spaces, the parent at 4
            /// and this element at 8, and depth comes back as 2.
            /// </summary>
            protected void PrintParentAndI(ref StringBuilder sb, ref int depth)
            {
                if (Parent != null)
                {
                    Parent.PrintParentAndI(ref sb, ref depth);
                }

                sb.AppendLine(string.Format("{0}{1}{2}{3}",
                                            new string(' ', depth * 4),
                                            m_printCaller ? "[ * ] " : String.Empty,
                                            Name,
                                            Value != null ? string.Format(" [ Value={0} ]", Value) : String.Empty));

                // Do not want to increase depth level if it is the element of interest being compared
                depth = m_printCaller ? depth : depth + 1;
            }

            /// <summary>
            /// The flagged element skips its own line because PrintParentAndI already wrote it; its
            /// descendants have the flag false and print themselves one level deeper, so in the
            /// example above children start at 12 spaces.
            /// </summary>
            protected void PrintChildren(ref StringBuilder sb, int depth)
            {
                // Value if any will only be printed by caller
                if (!m_printCaller)
                {
                    sb.AppendLine(string.Format("{0}{1}{2}",
                                                new string(' ', depth * 4),
                                                Name,
                                                Value != null ? string.Format(" [ Value={0} ]", Value) : String.Empty));
                }

                foreach (Element e in Children)
                {
                    e.PrintChildren(ref sb, depth + 1);
                }
            }

            public override string ToString()
            {
                // Set before both passes so that both treat this element as the one of interest,
                // and cleared afterwards so a later ToString on an ancestor prints this element
                // normally.
                m_printCaller = true;

                // Print parents and self
                int depth = 0;
                StringBuilder credDetailSb = new StringBuilder();
                PrintParentAndI(ref credDetailSb, ref depth);

                // Print children
                StringBuilder credChildrenSb = new StringBuilder();
                PrintChildren(ref credChildrenSb, depth);

                m_printCaller = false;
                
                // The result begins with a newline, then the ancestor chain, then the subtree.
                return String.Format("{0}{1}{2}",
                                     Environment.NewLine,
                                     credDetailSb,
                                     credChildrenSb);
            }
        }

        public abstract class ElementWithoutChildren : Element
        {
            internal ElementWithoutChildren(Element parent, XElement element)
                : base(parent, element)
            {
                // The text content becomes the only thing Compare looks at for this kind of
                // element.
                Value = element.Value;
            }

            public override Element Find(Element element)
            {
                // A leaf has no children, so a lookup in it can never succeed.
                return null;
            }

            /// <summary>
            /// Names and children are not checked; two null Values count as equal.
            /// </summary>
            public override IEnumerable<Change> Compare(Element rhs)
            {
                List<Change> changes = new List<Change>();

                // Check value
                if (Value != rhs.Value)
                {
                    changes.Add(new Change(this, rhs, ChangeDescription.ValueUpdated));
                }

                return changes;
            }
        }

        public abstract class ElementWithChildren : Element
        {
            public ElementWithChildren(Element parent, XElement element)
                : base(parent, element)
            {
            }

            public override IEnumerable<Change> Compare(Element rhs)
            {
                var changes = new List<Change>();
                var mappedChildrenFromRhs = new List<Element>();

                // For each children
                foreach (Element c in Children)
                {
                    // Search for the element in the rhs
                    Element e = rhs.Find(c);

                    // If not found, then that means the element has been deleted
                    if (e == null)
                    {
                        // A removed child is reported once and its descendants are not walked,
                        // since continue skips the recursive Compare.
                        changes.Add(new Change(c, ChangeDescription.ChildElementRemoved));
                        continue;
                    }
                    else
                    {
                        mappedChildrenFromRhs.Add(e);
                    }

                    // Compare children
                    changes.AddRange(c.Compare(e));
                }

                // At this point, all children in the lhs are compared to ones in the rhs.
                // Some children may survive in the rhs (they were mapped), but we need to find
                // the ones that were added to the rhs

                IEnumerable<Element> except = rhs.Children.Except(mappedChildrenFromRhs);

                // Add new childen (those that are left from the rhs)
                if (except.Count() > 0)
                {
                    // With left children A and B and right children A and C, B is reported
                    // removed, A is compared recursively and C is reported added.
                    changes.AddRange(except.Select(c => new Change(c, ChangeDescription.ChildElementAdded)));
                }

                return changes;
            }
        }

        public class ElementWithUniqueChildren : ElementWithChildren
        {
            public ElementWithUniqueChildren(Element parent, XElement element)
                : base(parent, element)
            {
            }

            public override Element Find(Element element)
            {
                // Children are unique
                return Children.Where(e => e.Name == element.Name).FirstOrDefault();
            }
        }

        public class ElementWithRepeatingChildren : ElementWithChildren
        {
            public ElementWithRepeatingChildren(Element parent, XElement element)
                : base(parent, element)
            {
            }

            public override Element Find(Element element)
            {
                throw new NotImplementedException();
            }
        }

        public abstract IEnumerable<Change> ComputeDiff(Element lhs, Element rhs);

        public abstract Element Build(string xml);
    }
}
