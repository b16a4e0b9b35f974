using System;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Configurations.CustomConfigPage
{
    /// <summary>
    /// Descriptor that describes the page group.
    /// </summary>
    public class PageGroupDescriptor : IEquatable<PageGroupDescriptor>
    {
        /// <summary>
        /// Gets the category.
        /// </summary>
        public Guid Category { get; }
        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Gets the priority.
        /// </summary>
        public int Priority { get; }
        /// <summary>
        /// Gets the tab image.
        /// </summary>
        public ImageSource TabImage { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="category">Category of the page group.</param>
        /// <param name="name">Name of the page group.</param>
        /// <param name="priority">Priority of the page group.</param>
        /// <param name="tabImage">Tab image.</param>
        public PageGroupDescriptor(Guid category, string name, int priority, ImageSource tabImage)
        {
            Guard.NotEmptyGuid(category, nameof(category));
            // Name is never null after this check, which GetHashCode relies on when it calls
            // Name.GetHashCode.
            Guard.ArgumentNotNullOrEmptyString(name, nameof(name));

            Category = category;
            Name = name;
            Priority = priority;
            TabImage = tabImage;
        }

        /// <inheritdoc />
        public bool Equals(PageGroupDescriptor other)
        {
            if (other == null)
            {
                return false;
            }

            // TabImage takes no part, so descriptors that differ only in their image are equal.
            // Name compares ordinally and case-sensitively.
            return ReferenceEquals(this, other) || other.Category == Category && other.Name == Name && other.Priority == Priority;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Objects of another type and null both become null here and so compare unequal.
            return Equals(obj as PageGroupDescriptor);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash must use the same three fields as Equals; changing one without the other
            // breaks dictionary and set lookups.
            int hashCode = Category.GetHashCode();
            hashCode = hashCode * 397 ^ Name.GetHashCode();
            hashCode = hashCode * 397 ^ Priority.GetHashCode();
            return hashCode;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Format("Category={0}, Name={1}, Priority={2}", Category, Name, Priority);
        }
    }
}
