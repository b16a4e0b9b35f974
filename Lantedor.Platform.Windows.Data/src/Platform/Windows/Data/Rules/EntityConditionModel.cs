using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lantedor.Platform.Windows.Data.Rules
{
    using Lantedor.Automation.Grammar;
    using Lantedor.Platform.Common.Core;
    using Lantedor.Platform.Interfaces.Rules;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Enumerations.Correlation;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// 
    /// </summary>
    public class EntityConditionModel : ConditionModel<IList<Guid>>
    {
        /// <summary>
        /// The entity types to be included in the entity selection logic.
        /// </summary>
        public IEntityTypeCollectionData SelectableEntityTypes { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public override bool ShouldExpand
        {
            // Relation fields always expand; any other entity field expands only when at least one
            // selected id resolves to a cardholder group through the proxy.
            get
            {
                if (FieldName != "RelatedEntities")
                {
                    IEnumerable<Guid> value = Value;
                    // A missing proxy or entity manager makes every lookup null, so the result is
                    // false rather than an exception.
                    return value != null && value.Any(g => Proxy?.EntityManager?.GetEntity<IBOCardholderGroup>(g) != null);
                }
                return true;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override bool SupportsVariable => true;

        /// <summary>
        /// 
        /// </summary>
        public override ExtendedSearchParameterType Type => ExtendedSearchParameterType.Entity;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityConditionModel"/> class.
        /// </summary>
        /// <param name="field">Describes the field tied to this condition model.</param>
        public EntityConditionModel(IFieldDescriptor field) : base(field)
        {
            // Only entity field descriptors carry entity types; for other descriptors
            // SelectableEntityTypes stays unset.
            if (field is EntityFieldDescriptor entityField)
            {
                // Related cardholder and related visitor fields also accept cardholder groups,
                // each added with its own byte payload, before the selectable set is copied.
                if (entityField.EntityTypes.Contains(EntityType.RelatedCardholders))
                {
                    // This casts to the writable collection, so the descriptor's own type list
                    // gains the group entry, not just this model's copy.
                    var i = (IEntityTypeCollection)entityField.EntityTypes;
                    i.Add(EntityType.CardholderGroup, new byte[] { 1 });
                }
                if (entityField.EntityTypes.Contains(EntityType.RelatedVisitors))
                {
                    var i = (IEntityTypeCollection)entityField.EntityTypes;
                    i.Add(EntityType.CardholderGroup, new byte[] { 4 });
                }

                // The copy is taken after the group types are added, so it includes them.
                SelectableEntityTypes = new EntityTypeCollectionData(entityField.EntityTypes);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        protected override void SetValue(object value)
        {
            // A single Guid is wrapped so Value is always a list, never a bare id.
            if (value is Guid g)
            {
                Value = new List<Guid>
                {
                    g
                };
                return;
            }

            if (value is IEnumerable<Guid> myList)
            {
                // The enumerable is copied, so later changes to the caller's sequence do not reach
                // this model.
                Value = new List<Guid>(myList);
                return;
            }

            base.SetValue(value);
        }

        /// <summary>
        /// Gets the current value as a string.
        /// If the model's value is not <see cref="string"/> compatible, a conversion will be attempted.
        /// </summary>
        /// <returns>A space-separated list of GUID strings in braces.</returns>
        protected override string GetValueAsString()
        {
            string operand = null;

            // A null or empty list gives a null operand rather than an empty string.
            IList<Guid> guids = Value;
            if (guids != null && guids.Any())
            {
                var stringBuilder = new StringBuilder();
                foreach (var guid in guids)
                {
                    // "B" formats each id in braces, for example two ids give "{...} {...}" with a
                    // single space between them.
                    stringBuilder.Append(guid.ToString("B") + " ");
                }
                // This drops the trailing space left by the last append.
                stringBuilder.TrimRight(" ");
                operand = stringBuilder.ToString();
            }
            return operand;
        }

        /// <summary>
        /// Gets the current operator as a string.
        /// If the model's operator is not <see cref="string"/> compatible, a conversion will be attempted.
        /// </summary>
        /// <returns>A string compatible operator. If not, an empty or null string is returned.</returns>
        protected override string GetOperatorAsString()
        {
            // The set operators map to grammar literals; every other operator uses the base
            // conversion.
            switch (Operator)
            {
                case OperatorType.IsContainedIn:
                    return OperatorMapper.GetLiteral(Lantedor.Automation.Grammar.Operator.IsContainedIn);
                case OperatorType.NotContainsIn:
                    return OperatorMapper.GetLiteral(Lantedor.Automation.Grammar.Operator.NotContainsIn);
                default:
                    return base.GetOperatorAsString();
            }
        }
    }
}
