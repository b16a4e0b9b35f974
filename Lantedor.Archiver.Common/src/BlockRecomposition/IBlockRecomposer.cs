namespace Lantedor.Archiver.Common.BlockRecomposition
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Builds one archive file of a sequence out of existing blocks.
    /// </summary>
    public interface IBlockRecomposer
    {
        Task RecomposeAsync(Guid collectionId, Guid encoderId, Guid mediaType, DateTimeRange sequence, IReadOnlyCollection<BlockDefinition> blocks, CancellationToken ct);
    }
}
