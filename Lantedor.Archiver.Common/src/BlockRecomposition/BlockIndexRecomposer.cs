/*
 * Writes a recomposed G64I index file for a set of blocks. Each call first waits for a slot on a
 * shared async semaphore, then reserves a storage file and opens a temporary persistence record
 * for it. It writes a header and one text line for each block the finder returns, then makes the
 * record permanent using the measured byte length. If creating the record fails, the reserved file
 * is deleted; any later failure deletes the temporary record instead. In both cases the exception
 * is rethrown.
 */
using Lantedor.Concurrency.Tasks;
using Lantedor.Diagnostics.Logging;
using Lantedor.Utils;
using Lantedor.Video.IO;
using Lantedor.Video.IO.Implementations.G64i;
using Lantedor.Video.IO.PersistenceModel;
using Lantedor.VideoSurveillance.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Archiver.Common.BlockRecomposition
{
    public class BlockIndexRecomposer : Loggable, IBlockRecomposer
    {
        private readonly IBlockRecomposerStorage m_storage;
        private readonly IBlockRecomposerPersistence m_persistence;
        /// <summary>
        /// Each RecomposeAsync call holds one slot for its whole run, including all file writing,
        /// and releases it when the method exits.
        /// </summary>
        private readonly AsyncSemaphore m_concurrencyLimiter;

        public BlockIndexRecomposer(IBlockRecomposerStorage storage, IBlockRecomposerPersistence persistence, AsyncSemaphore concurrencyLimiter)
        {
            m_storage = storage;
            m_persistence = persistence;
            m_concurrencyLimiter = concurrencyLimiter;
        }

        public async Task RecomposeAsync(Guid collectionId, Guid encoderId, Guid mediaType, DateTimeRange sequence, IReadOnlyCollection<BlockDefinition> blocks, CancellationToken ct)
        {
            using var _ = await m_concurrencyLimiter.TakeOneAsync(ct);

            Logger.Info?.TraceMethod(
                new TraceEntry($"{blocks.Count} blocks for collection {collectionId} - encoder {encoderId}")
                    .SetDetailedMessage(blocks.ToLogItems()));

            // The reserved file, the header and the permanent record all receive this adjusted
            // range rather than the one passed in.
            sequence = new DateTimeRange(sequence.StartTime.AdjustToSqlTime(), sequence.EndTime.AdjustToSqlTime());

            using var reservedFile = m_storage.ReserveFile(collectionId, sequence.StartTime, $"{collectionId}_recomposed", FileExtension.G64I);

            ITemporaryPersistenceFile persistenceFile;

            try
            {
                persistenceFile = await m_persistence.CreateTemporaryFileAsync(reservedFile, sequence.StartTime, collectionId, encoderId, mediaType, ct);
            }
            catch (Exception ex)
            {
                // No persistence record exists yet, so only the reserved file needs deleting.
                Logger.Warning?.TraceMethod(ex, $"Recomposition failed during temporary file indexing, cleaning up. File {reservedFile.Path}", nameof(RecomposeAsync));

                reservedFile.Delete();

                throw;
            }

            using (persistenceFile)
            {
                try
                {
                    long recomposedFileLength = 0;

                    using (Stream recomposedStream = reservedFile.OpenWriter())
                    using (var recomposedWriter = new StreamWriter(recomposedStream, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false)))
                    {
                        await G64ISlimArchiveHeader.WriteAsync(recomposedWriter, sequence, ct);

                        using (var finder = await m_persistence.CreateBlockFinderAsync(collectionId, encoderId, blocks, ct))
                        {
                            foreach (var block in finder.GetBlocks())
                            {
                                using (block)
                                {
                                    string filePath = await block.GetBlockFilePathAsync(ct);

                                    // A block at 5000 ticks with size 1024 and path p gives the
                                    // line "5000|1024|p".
                                    await recomposedWriter.WriteLineAsync($"{block.Definition.BlockTime.Ticks}|{block.Definition.Size}|{filePath}");
                                }
                            }

                            // Buffered text is pushed into the stream before Length is read;
                            // without the flush the recorded length would be too small.
                            await recomposedWriter.FlushAsync();
                            recomposedFileLength = recomposedStream.Length;
                            recomposedWriter.Close();
                        }
                    }

                    // Runs only after the writer and stream have been disposed.
                    await persistenceFile.MakeFilePermanentAsync(sequence, recomposedFileLength, ct);
                }
                catch (Exception ex)
                {
                    Logger.Warning?.TraceMethod(ex, $"Recomposition failed, cleaning up. File {reservedFile.Path}", nameof(RecomposeAsync));

                    try
                    {
                        await persistenceFile.DeleteAsync(ct);
                    }
                    catch (Exception ex1)
                    {
                        // Cleanup errors are logged and swallowed, so the original exception is
                        // the one rethrown.
                        Logger.Debug?.TraceMethod(ex1, $"Clean up failed for file {reservedFile.Path}.", nameof(RecomposeAsync));
                    }

                    throw;
                }
            }
        }
    }
}
