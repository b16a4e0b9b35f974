namespace Lantedor.UnitAssistant.Interface.Persistence
{
    using global::Lantedor.UnitAssistant.Interface.Model;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a repository to access persisted operation steps for a command.
    /// </summary>
    public interface IOperationStepRepository
    {
        /// <summary>
        /// Adds the operation step.
        /// </summary>
        /// <param name="operationStep">Operation step</param>
        /// <exception cref="ArgumentNullException"><paramref name="operationStep" /> is <see langword="null" />.</exception>
        void AddOperationStep(OperationStep operationStep);

        /// <summary>
        /// Gets the operation steps for a given unit and operation type combination.
        /// </summary>
        /// <param name="unitGuid">Unit guid</param>
        /// <param name="operationType">Current type of operation</param>
        IReadOnlyCollection<OperationStep> GetOperationSteps(Guid unitGuid, CommandType operationType);

        /// <summary>
        /// Clears the operation steps (aka it cannot be played again).
        /// </summary>
        void ClearOperationSteps(Guid unitGuid, CommandType operationType);
    }
}
