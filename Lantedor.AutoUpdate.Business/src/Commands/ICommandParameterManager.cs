/*
 * Contract for the parameter checks a command runs on its untyped input; SelfUpdateCommand
 * receives an instance through its constructor.
 */
namespace Lantedor.AutoUpdate.Business.Commands
{
    using System;

    public interface ICommandParameterManager
    {
        #region Public Methods and Operators

        object[] GetArgumentArray(object parameters, int numberOfParameters);

        void ValidateParameterType(Type parameterType, object parameter);

        void ValidateParameterTypes(Type[] parametersTypes, object[] parameters);

        #endregion
    }
}
