/*
 * Converts between the filter's typed-field items and the custom-field criteria stored in filters,
 * in both directions. ToCriterion turns a value item into a ValueCriterion via its column/key
 * pair, and a date/time range item into a DateTimeRangeCriterion by copying its relative and
 * absolute settings. ToCustomFieldItem resolves the criterion's custom field through the workspace
 * proxy and builds a search item for it. It then dispatches on the criterion type to a private
 * helper that writes the criterion back onto that item. Range conversions handle only DateTime
 * fields; any other range type throws NotImplementedException.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Platform.Windows.Controls.CustomFields;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Helper class to convert between criteria and filter typed fields.
    /// </summary>
    public static class ConversionHelper
    {
        /// <summary>
        /// Converts a custom field item to a criterion
        /// </summary>
        /// <param name="item">The custom field item</param>
        /// <returns>A criterion to use in the database query</returns>
        public static CustomFieldCriterionBase ToCriterion(TypedFieldItem item)
        {
            CustomFieldCriterionBase criterion = null;

            if (item is TypedFieldItemValueBase valueCustomFieldItem)
            {
                var columnKeyPair = valueCustomFieldItem.ToColumnKeyPair();
                // When the item yields no column/key pair, no criterion is built and the method
                // returns null.
                if (columnKeyPair != null)
                    criterion = new ValueCriterion(columnKeyPair);
            }
            else if (item is TypedFieldItemRangeBase rangeCustomFieldItem)
            {
                switch (rangeCustomFieldItem.Type)
                {
                    case CustomFieldType.DateTime:
                        // A DateTime range item that is not a TypedFieldItemRangeDateTime leaves
                        // criterion null.
                        if (rangeCustomFieldItem is TypedFieldItemRangeDateTime dateTimeRangeItem)
                        {
                            // TimeUnit and Quanta come from RelativeDateInFuture only in
                            // RelativeInFuture mode; in every other mode they come from
                            // RelativeDate. For example, a past range of 3 hours stores Hour and
                            // 3. The absolute bounds are copied whatever the mode, so they survive
                            // if the mode is switched later.
                            criterion = new DateTimeRangeCriterion(dateTimeRangeItem.GuidValue)
                            {
                                IsAbsolute = dateTimeRangeItem.DateTimeRangeType == DateTimeRangeType.Absolute,
                                IsRelativeInFuture = dateTimeRangeItem.DateTimeRangeType == DateTimeRangeType.RelativeInFuture,
                                TimeUnit = dateTimeRangeItem.DateTimeRangeType == DateTimeRangeType.RelativeInFuture ? dateTimeRangeItem.RelativeDateInFuture.TimeUnit : dateTimeRangeItem.RelativeDate.TimeUnit,
                                Quanta = dateTimeRangeItem.DateTimeRangeType == DateTimeRangeType.RelativeInFuture ? dateTimeRangeItem.RelativeDateInFuture.Quanta : dateTimeRangeItem.RelativeDate.Quanta,

                                IsFrom = dateTimeRangeItem.AbsoluteDate.IsFrom,
                                IsFromTimeSet = dateTimeRangeItem.AbsoluteDate.IsFromTimeSet,
                                IsTo = dateTimeRangeItem.AbsoluteDate.IsTo,
                                IsToTimeSet = dateTimeRangeItem.AbsoluteDate.IsToTimeSet,
                                TimeFrom = dateTimeRangeItem.AbsoluteDate.TimeFrom,
                                TimeTo = dateTimeRangeItem.AbsoluteDate.TimeTo,
                            };
                        }

                        break;

                    // Every range type other than DateTime falls through to the exception.
                    default:
                        throw new NotImplementedException();
                }
            }

            // Null when the item is neither a value nor a range item, or when a branch above built
            // nothing.
            return criterion;
        }

        /// <summary>
        /// Converts a custom field item to a criterion
        /// </summary>
        /// <param name="workspace">The workspace</param>
        /// <param name="criterion">The criterion</param>
        /// <returns>A item to use in the filter</returns>
        public static TypedFieldItem ToCustomFieldItem(IWorkspace workspace, ICustomFieldCriterion criterion)
        {
            Guard.ArgumentNotNull(workspace, nameof(workspace));
            Guard.ArgumentNotNull(criterion, nameof(criterion));
            // The criterion keeps only the field's GUID. If no custom field is found for it, no
            // item is created and null is returned.
            var customField = CustomFieldHelper.GetCustomField(workspace.Proxy, criterion.CustomFieldGuid);
            TypedFieldItem item = null;

            if (customField != null)
            {
                // A new search item is created for the field and then filled from the criterion,
                // so the criterion supplies only values, not the item's shape.
                item = CustomFieldItemHelper.CreateCustomFieldSearchItem(workspace, customField);
                switch (criterion.CriterionType)
                {
                    case CriterionType.Value:
                        // The as casts yield null when the created item or the criterion is not of
                        // the matching kind; the helpers check both arguments.
                        item = ToValueCustomFieldItem(item as TypedFieldItemValueBase, criterion as ValueCriterion);
                        break;

                    case CriterionType.Range:
                        item = ToRangeCustomFieldItem(item as TypedFieldItemRangeBase, criterion as RangeCriterion);
                        break;

                    default:
                        throw new NotImplementedException();
                }
            }

            return item;
        }

        /// <summary>
        /// Converts a custom field item range to a criteria range.
        /// </summary>
        /// <param name="item">The custom field item</param>
        /// <param name="rangeCriterion">The custom field range criteria</param>
        /// <returns>A updated Item</returns>
        private static TypedFieldItemRangeBase ToRangeCustomFieldItem(TypedFieldItemRangeBase item, RangeCriterion rangeCriterion)
        {
            Guard.ArgumentNotNull(item, nameof(item));
            Guard.ArgumentNotNull(rangeCriterion, nameof(rangeCriterion));

            if (rangeCriterion != null && item != null)
            {
                switch (item.Type)
                {
                    case CustomFieldType.DateTime:
                        if (rangeCriterion is DateTimeRangeCriterion dateCriterion &&
                            item is TypedFieldItemRangeDateTime dateItem)
                        {
                            // IsAbsolute is tested first, so it wins when both flags are set. With
                            // neither flag set the item is in past mode. This mirrors how
                            // ToCriterion derives the two flags.
                            dateItem.DateTimeRangeType = dateCriterion.IsAbsolute ? DateTimeRangeType.Absolute :
                                                   dateCriterion.IsRelativeInFuture ? DateTimeRangeType.RelativeInFuture :
                                                   DateTimeRangeType.RelativeInPast;

                            // The criterion holds a single unit/quanta pair, so both relative
                            // slots receive it. Whichever relative mode is later selected then
                            // reads the same values, e.g. Day and 7 in both.
                            dateItem.RelativeDate.TimeUnit = dateCriterion.TimeUnit;
                            dateItem.RelativeDate.Quanta = dateCriterion.Quanta;
                            dateItem.RelativeDateInFuture.TimeUnit = dateCriterion.TimeUnit;
                            dateItem.RelativeDateInFuture.Quanta = dateCriterion.Quanta;

                            // Absolute settings are copied even for relative criteria, so
                            // switching the item to absolute mode shows the saved bounds.
                            dateItem.AbsoluteDate.IsFrom = dateCriterion.IsFrom;
                            dateItem.AbsoluteDate.IsFromTimeSet = dateCriterion.IsFromTimeSet;
                            dateItem.AbsoluteDate.IsTo = dateCriterion.IsTo;
                            dateItem.AbsoluteDate.IsToTimeSet = dateCriterion.IsToTimeSet;
                            dateItem.AbsoluteDate.TimeFrom = dateCriterion.TimeFrom;
                            dateItem.AbsoluteDate.TimeTo = dateCriterion.TimeTo;
                        }

                        break;

                    default:
                        throw new NotImplementedException();
                }
            }

            // Returns the same instance it was given, updated in place.
            return item;
        }

        /// <summary>
        /// Converts a custom field item value to a criteria value.
        /// </summary>
        /// <param name="item">The custom field item</param>
        /// <param name="valueCriterion">The custom field value criteria</param>
        /// <returns>An updated value</returns>
        private static TypedFieldItemValueBase ToValueCustomFieldItem(TypedFieldItemValueBase item, ValueCriterion valueCriterion)
        {
            Guard.ArgumentNotNull(item, nameof(item));
            Guard.ArgumentNotNull(valueCriterion, nameof(valueCriterion));

            // The criterion's stored value is pushed into the item, which is changed in place and
            // returned.
            if (valueCriterion != null && item != null)
                item.SetValue(valueCriterion.Value);

            return item;
        }
    }
}
