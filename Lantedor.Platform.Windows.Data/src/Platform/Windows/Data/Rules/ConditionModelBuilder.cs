/*
 * Builds a condition model for a field by choosing the concrete model class that matches the
 * field's parameter type. It then optionally initializes that model against a workspace and
 * overrides its display name, in that order. Any type the switch does not list yields null, and
 * both follow-up steps are skipped.
 */
using System;

namespace Lantedor.Platform.Windows.Data.Rules
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Interfaces.Rules;
    using Lantedor.Synergis.Common.Enumerations.Correlation;

    /// <summary>
    /// 
    /// </summary>
    public static class ConditionModelBuilder
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="workspace"></param>
        /// <param name="field"></param>
        /// <param name="displayName"></param>
        /// <returns></returns>
        public static ConditionModel Build(IWorkspace workspace, IFieldDescriptor field, string displayName = null)
        {
            // Stays null when field.Type matches no case, so callers get null back instead of an
            // exception.
            ConditionModel model = null;

            // field must not be null, since its Type is read here without a check.
            switch (field.Type)
            {
                // Each case hands the same descriptor to its model; for example, a field of type
                // Radius yields a RadiusConditionModel.
                case ExtendedSearchParameterType.BoolOption:
                    model = new BoolConditionModel(field);
                    break;
                case ExtendedSearchParameterType.Entity:
                    model = new EntityConditionModel(field);
                    break;
                case ExtendedSearchParameterType.IntOption:
                    model = new IntConditionModel(field);
                    break;
                case ExtendedSearchParameterType.Double:
                    model = new DoubleConditionModel(field);
                    break;
                case ExtendedSearchParameterType.Long:
                    model = new LongConditionModel(field);
                    break;
                case ExtendedSearchParameterType.StringOption:
                    model = new StringConditionModel(field);
                    break;
                case ExtendedSearchParameterType.Radius:
                    model = new RadiusConditionModel(field);
                    break;
                case ExtendedSearchParameterType.RegionOption:
                    model = new RegionConditionModel(field);
                    break;
                case ExtendedSearchParameterType.TimeRangeOption:
                    model = new TimeRangeConditionModel(field);
                    break;
                case ExtendedSearchParameterType.CategoryOption:
                    model = new CategoryConditionModel(field);
                    break;
            }

            // An unmapped type leaves model null, so it is returned without initialization or
            // renaming.
            if (model != null)
            {
                // With a null workspace the model is still returned, just not initialized.
                if (workspace != null)
                {
                    model.Initialize(workspace);
                }

                // A null displayName keeps whatever name the model already has; the override is
                // applied after Initialize.
                if (displayName != null)
                {
                    model.DisplayName = displayName;
                }
            }

            return model;
        }
    }
}
