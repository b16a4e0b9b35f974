namespace Lantedor.UnitAssistant.Interface.Diagnostic
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Stores diagnostics for each entity, keyed by entity id and diagnostic id.
    /// </summary>
    public interface IDiagnosticRepository
    {
        /// <summary>
        /// Adds a diagnostic entry for a entity/component into the diagnostic repository.
        /// If an entry already exists for this entity/component with the same id, it won't be added again
        /// </summary>
        /// <param name="entityGuid">id of the entity</param>
        /// <param name="diagnosticId">diagnostic id of the entity/component</param>
        /// <param name="message">diagnostic's message (will be displayed as is)</param>
        /// <param name="details">diagnostic's details link that will be active if the user click on the message, can be full file path or log path, can also be empty</param>
        /// <param name="severity">severity of the entity/component</param>
        /// <param name="ct">cancellation token</param>
        /// <param name="autoClearMode">Specify the mode to use to remove the diagnostic.<see cref="AutoClearMode"/> </param>
        /// <param name="persist">Whether the diagnostics should be persisted to database and shared between nodes.</param>
        Task TryAddAsync(Guid entityGuid, string diagnosticId, string message, string details, EntityIssueSeverity severity, CancellationToken ct, AutoClearMode autoClearMode = AutoClearMode.None, bool persist = true);

        /// <summary>
        /// Add a new diagnostic entry or update the matching existing entry for a entity/component into the diagnostic repository.
        /// This identifies the entry based on a given id, and can replace diagnostic level for example.
        /// </summary>
        /// <remarks>
        /// Makes the diagnostic entry visible in the web plugin.
        /// </remarks>
        /// <param name="entityGuid">id of the entity</param>
        /// <param name="diagnosticId">diagnostic id of the entity/component</param>
        /// <param name="message">diagnostic's message</param>
        /// <param name="details">diagnostic's details link that will be active if the user click on the message, can be full file path or log path, can also be empty</param>
        /// <param name="severity">severity of the entity/component</param>
        /// <param name="ct">cancellation token</param>
        /// <param name="autoClearMode">Specify the mode to use to remove the diagnostic.<see cref="AutoClearMode"/> </param>
        /// <param name="persist">Whether the diagnostics should be persisted to database and shared between nodes.</param>
        Task AddOrUpdateAsync(Guid entityGuid, string diagnosticId, string message, string details, EntityIssueSeverity severity, CancellationToken ct, AutoClearMode autoClearMode = AutoClearMode.None, bool persist = true);

        /// <summary>
        /// Removes a diagnostic entry for a entity/component from the diagnostic repository.
        /// If no entry exists for this entity/component with the specified diagnostic id, this method will have no effect.
        /// </summary>
        /// <remarks>
        /// Makes the diagnostic entry hidden in the web plugin.
        /// </remarks>
        /// <param name="entityGuid">id of the entity</param>
        /// <param name="diagnosticId">diagnostic id of the entity/component</param>
        /// <param name="ct">cancellation token</param>
        Task RemoveAsync(Guid entityGuid, string diagnosticId, CancellationToken ct);

        /// <summary>
        /// Removes the diagnostics for specified entity guids from the diagnostic repository.
        /// </summary>
        /// <param name="diagnostics">A list of entity guid and diagnostic id pairs.</param>
        /// <param name="ct">cancellation token</param>
        Task RemoveAsync(IEnumerable<(Guid, string)> diagnostics, CancellationToken ct);

        /// <summary>
        /// Returns all diagnostic entries of an entity.
        /// Returns an empty enumerable if none are found.
        /// </summary>
        /// <param name="entityGuid">id of the entity</param>
        /// <returns>diagnostic entries</returns>
        List<EntityDiagnostic> GetAll(Guid entityGuid);
    }
}
