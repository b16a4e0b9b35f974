namespace Lantedor.Archiver.Common.BlockRecomposition
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Lantedor.Video.IO;
    using Lantedor.Video.IO.PersistenceModel;

    /// <summary>
    /// The archive index a recomposition records its file in and finds its blocks from.
    /// </summary>
    public interface IBlockRecomposerPersistence
    {
        Task<ITemporaryPersistenceFile> CreateTemporaryFileAsync(IReservedFile file, DateTime startTime, Guid collectionId, Guid encoderId, Guid mediaType, CancellationToken ct);

        Task<IBlockFinder> CreateBlockFinderAsync(Guid collectionId, Guid encoderId, IReadOnlyCollection<BlockDefinition> blocks, CancellationToken ct);
    }

    /// <summary>
    /// The stored blocks matching the requested definitions.
    /// </summary>
    public interface IBlockFinder : IDisposable
    {
        IEnumerable<IFoundBlock> GetBlocks();
    }

    /// <summary>
    /// One stored block and where its file is.
    /// </summary>
    public interface IFoundBlock : IDisposable
    {
        BlockDefinition Definition { get; }

        Task<string> GetBlockFilePathAsync(CancellationToken ct);
    }
}
