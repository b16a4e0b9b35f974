using System.Collections.Generic;
using System.Linq;
using Lantedor.Platform.Interfaces.Rules;
using Lantedor.Synergis.Common.Enumerations.Correlation;

namespace Lantedor.Platform.Windows.Data.Rules
{
    /// <summary>
    /// Condition model which exposes category (or tags) rule condition.
    /// </summary>
    public class CategoryConditionModel : ConditionModel<IList<string>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryConditionModel"/> class.
        /// </summary>
        /// <param name="field">The field descriptor describing the category field.</param>
        public CategoryConditionModel(IFieldDescriptor field)
            : base(field)
        {
            // Any other descriptor type leaves Categories null.
            if (field is CategoryFieldDescriptor categoryField)
            {
                Categories = categoryField.Categories;
            }
        }

        /// <summary>
        /// Gets or sets the categories to pick from.
        /// </summary>
        public IList<string> Categories { get; set; }

        /// <summary>
        /// Gets the type of search parameter for the condition.
        /// </summary>
        public override ExtendedSearchParameterType Type => ExtendedSearchParameterType.Category;

        /// <summary>
        /// Gets a value indicating that the string must use quotes.
        /// </summary>
        protected override bool RequireQuotes => true;

        /// <summary>
        /// The category list converted to a string.
        /// </summary>
        /// <returns>The category list converted to a string.</returns>
        protected override string GetValueAsString()
        {
            var list = Value;
            if (list != null)
            {
                // Items are wrapped in quotes and the outer pair is trimmed, because GetCondition
                // adds quotes again through RequireQuotes. For [a, b] this gives a" "b, which
                // becomes "a" "b". It also trims quote characters that are part of the first or
                // last item.
                return string.Join(" ", list.Select(c => "\"" + c + "\"")).Trim('"');
            }

            // An empty string, not null, still makes GetCondition emit the condition.
            return string.Empty;
        }

        /// <summary>
        /// Associate the method and the property while accepting a comma separated list.
        /// </summary>
        /// <param name="value">The value to assign to the condition.</param>
        protected override void SetValue(object value)
        {
            if (value is string tags)
            {
                // Comma-split pieces are not trimmed, so "a, b" keeps the leading space in " b".
                var tagsArray = tags.Split(new[] { ',' });
                Value = new List<string>(tagsArray);
            }
            else if (value is IEnumerable<string> enumerable)
            {
                // Copies the sequence, so later changes to the caller's collection do not reach
                // Value.
                Value = new List<string>(enumerable);
            }
            else
            {
                base.SetValue(value);
            }
        }
    }
}
