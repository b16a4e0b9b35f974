/*
 * Drives BlockIndexRecomposer against in-memory fakes and a real file in the temp folder, then
 * reads that file back. FolderStorage hands out itself as the reserved file. Index acts as
 * persistence, temporary file and block finder at once and records what the recomposer did with
 * it. Found yields each block's path, or throws BlockMissingException when the block has none. The
 * recomposer is expected to write a first line and then one line per block, and finally either
 * make the temporary record permanent with its range and length or delete it when a block is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Archiver.Common.BlockRecomposition;
using Lantedor.Concurrency.Tasks;
using Lantedor.Video.IO;
using Lantedor.Video.IO.PersistenceModel;
using Xunit;

namespace Lantedor.Archiver.Common.Tests
{
    public class BlockIndexRecomposerTests
    {
        private sealed class FolderStorage : IBlockRecomposerStorage, IReservedFile
        {
            /// <summary>
            /// Set by ReserveFile; OpenWriter and Delete use whatever path the last reservation
            /// chose.
            /// </summary>
            public string Path { get; private set; }
            public IReservedFile ReserveFile(Guid collectionId, DateTime startTime, string name, FileExtension extension)
            {
                // The name and start ticks make up the file name, so reservations with different
                // start times get different temp files.
                Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"{name}_{startTime.Ticks}.{extension}");
                return this;
            }
            public Stream OpenWriter() => File.Create(Path);
            public void Delete() => File.Delete(Path);
            public void Dispose() { }
        }

        private sealed class Index : IBlockRecomposerPersistence, ITemporaryPersistenceFile, IBlockFinder
        {
            /// <summary>
            /// Maps each block to its file path; returning null marks the block as missing.
            /// </summary>
            public Func<BlockDefinition, string> PathOf;
            public IReadOnlyCollection<BlockDefinition> Blocks;
            /// <summary>
            /// Stays null unless MakeFilePermanentAsync ran, and then holds the range and length it
            /// was given.
            /// </summary>
            public (DateTimeRange Range, long Length)? Permanent;
            public bool Deleted;

            public Task<ITemporaryPersistenceFile> CreateTemporaryFileAsync(IReservedFile file, DateTime startTime, Guid collectionId, Guid encoderId, Guid mediaType, CancellationToken ct)
                => Task.FromResult<ITemporaryPersistenceFile>(this);
            public Task<IBlockFinder> CreateBlockFinderAsync(Guid collectionId, Guid encoderId, IReadOnlyCollection<BlockDefinition> blocks, CancellationToken ct)
            {
                Blocks = blocks;
                return Task.FromResult<IBlockFinder>(this);
            }
            /// <summary>
            /// Relies on CreateBlockFinderAsync having set Blocks first.
            /// </summary>
            public IEnumerable<IFoundBlock> GetBlocks() => Blocks.Select(b => new Found { Definition = b, Path = PathOf(b) });
            public Task MakeFilePermanentAsync(DateTimeRange range, long fileLength, CancellationToken ct) { Permanent = (range, fileLength); return Task.CompletedTask; }
            public Task DeleteAsync(CancellationToken ct) { Deleted = true; return Task.CompletedTask; }
            public void Dispose() { }
        }

        private sealed class Found : IFoundBlock
        {
            public BlockDefinition Definition { get; set; }
            public string Path;
            /// <summary>
            /// A null path throws BlockMissingException naming the block instead of returning a
            /// task.
            /// </summary>
            public Task<string> GetBlockFilePathAsync(CancellationToken ct) => Path == null ? throw new BlockMissingException(Definition.ToString()) : Task.FromResult(Path);
            public void Dispose() { }
        }

        /// <summary>
        /// The extra 1 ms past the hour is what lets the range rounding be checked.
        /// </summary>
        private static readonly DateTime s_start = new DateTime(2020, 1, 1, 10, 0, 0, 1, DateTimeKind.Utc);

        private static async Task<(FolderStorage, Index)> Recompose(Func<BlockDefinition, string> pathOf)
        {
            var storage = new FolderStorage();
            var index = new Index { PathOf = pathOf };
            // Block a has size 4096 and block b has no size; both lie inside the 2-second range
            // passed below.
            var blocks = new[] { new BlockDefinition(s_start, 4096, "a"), new BlockDefinition(s_start.AddSeconds(1), null, "b") };
            await new BlockIndexRecomposer(storage, index, new AsyncSemaphore(1))
                .RecomposeAsync(Guid.NewGuid(), Guid.NewGuid(), Guid.Empty, new DateTimeRange(s_start, s_start.AddSeconds(2)), blocks, CancellationToken.None);
            return (storage, index);
        }

        [Fact]
        public async Task RecomposedIndexListsEachBlockAndIsRecordedWithItsLength()
        {
            var (storage, index) = await Recompose(b => $"/blocks/{b.Md5Hash}.g64");
            try
            {
                var lines = File.ReadAllLines(storage.Path);
                // One line comes before the two block lines, and each block line has the form
                // ticks|size|path.
                Assert.Equal(3, lines.Length);
                Assert.Equal($"{s_start.Ticks}|4096|/blocks/a.g64", lines[1]);
                // A null size leaves the middle field empty, giving two bars in a row.
                Assert.Equal($"{s_start.AddSeconds(1).Ticks}||/blocks/b.g64", lines[2]);
                // The recorded length must equal the size of the written file.
                Assert.Equal(new FileInfo(storage.Path).Length, index.Permanent.Value.Length);
                // 10:00:00.001 is stored by SQL as 10:00:00.000: the recorded range is rounded alike.
                Assert.Equal(s_start.AddMilliseconds(-1), index.Permanent.Value.Range.StartTime);
            }
            finally
            {
                // The temp file outlives the recomposer, so the test removes it.
                storage.Delete();
            }
        }

        [Fact]
        public async Task MissingBlockDeletesTheTemporaryRecordAndFails()
        {
            Index index = null;
            var storage = new FolderStorage();
            await Assert.ThrowsAsync<BlockMissingException>(async () =>
            {
                // Block b has no size, so PathOf gives it no path and the finder reports it
                // missing; index is assigned inside the lambda so it can still be inspected after
                // the throw.
                index = new Index { PathOf = b => b.Size == null ? null : "/blocks/a.g64" };
                await new BlockIndexRecomposer(storage, index, new AsyncSemaphore(1)).RecomposeAsync(Guid.NewGuid(), Guid.NewGuid(), Guid.Empty,
                    new DateTimeRange(s_start, s_start.AddSeconds(2)), new[] { new BlockDefinition(s_start, 1, "a"), new BlockDefinition(s_start, null, "b") }, CancellationToken.None);
            });
            // Removes the file the recomposer reserved.
            storage.Delete();
            // On failure the temporary record is deleted and never made permanent.
            Assert.True(index.Deleted);
            Assert.Null(index.Permanent);
        }
    }
}
