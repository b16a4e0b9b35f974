/*
 * Checks untyped command parameters before a command uses them. One method turns a boxed argument
 * into an object array of an exact length, and the others check each value against an expected
 * type. They throw rather than return a status.
 */
namespace Lantedor.AutoUpdate.Business.Commands
{
    using System;

    using TelroTo.Common.Resources;

    public class CommandParameterManager : ICommandParameterManager
    {
        #region Public Methods and Operators

        /// <summary>
        /// Throws ArgumentNullException on null, InvalidCastException when the value is not an
        /// object array (a string[] passes through array covariance), and OverflowException on a
        /// length mismatch, such as three items with numberOfParameters 2.
        /// </summary>
        public object[] GetArgumentArray(object parameters, int numberOfParameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            var parameterArray = parameters as object[];
            if (!(parameters is object[]))
            {
                throw new InvalidCastException(CommonResources.STE_ERROR_INVALID_PARAMETER_TYPE);
            }

            if (parameterArray.Length != numberOfParameters)
            {
                throw new OverflowException(CommonResources.STE_ERROR_INVALID_NUMBER_OF_PARAMETERS);
            }

            return parameterArray;
        }

        public void ValidateParameterType(Type parameterType, object parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            if (!parameterType.IsInstanceOfType(parameter))
            {
                throw new InvalidCastException(
                    string.Format(
                        CommonResources.STE_ERROR_INVALID_PARAMETER_AT_POSITION, parameterType, parameter.GetType()));
            }
        }

        public void ValidateParameterTypes(Type[] parametersTypes, object[] parameters)
        {
            // The loop is driven by parametersTypes, so parameters must have at least that many
            // entries, and any extra entries go unchecked.
            for (var parametersIndex = 0; parametersIndex < parametersTypes.Length; parametersIndex++)
            {
                var parameter = parameters[parametersIndex];
                this.ValidateParameterType(parametersTypes[parametersIndex], parameter);
            }
        }

        #endregion
    }
}
