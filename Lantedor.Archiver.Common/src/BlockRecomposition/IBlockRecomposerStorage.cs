namespace Lantedor.Archiver.Common.BlockRecomposition
{
    using System;
    using Lantedor.Video.IO;

    /// <summary>
    /// The archive storage where a recomposed file is written.
    /// </summary>
    public interface IBlockRecomposerStorage
    {
        IReservedFile ReserveFile(Guid collectionId, DateTime startTime, string name, FileExtension extension);
    }
}
