/*
 * Exercises the lazy image loader and the export manager created by ReadsImageLoaderFactory
 * against a fake workspace image service, over an in-memory table of plate reads. The fake service
 * records every read id it is asked for and answers with image bytes equal to that id's bytes. A
 * test can therefore tell both which reads were requested, and in what order, and which image
 * ended up in which row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Reporting;
using Lantedor.LicensePlateManagement.Common.Images;
using Lantedor.LicensePlateManagement.Interfaces;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.AutoVu;
using Lantedor.Synergis.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Exporting;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading;
using Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.Factories;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Workspace;
using Xunit;

namespace Lantedor.LicensePlateManagement.Reporting.Tests
{
    public class ImageTests
    {
        /// <summary>The workspace's image service: records what it is asked for, answers an image per read.</summary>
        private sealed class ImageService : IAutoVuImageService
        {
            /// <summary>
            /// Ids are kept in request order across calls, so a repeated or out-of-order request
            /// changes the sequence the tests compare.
            /// </summary>
            public readonly List<Guid> Asked = new List<Guid>();
            public Task<ICollection<LprImageData>> GetImagesAsync(ICollection<PlateReadInfo> plateReads, bool fullSize)
            {
                Asked.AddRange(plateReads.Select(p => p.Id));
                // Each answer carries the read's image key, with the read id's bytes as the image
                // data and the last two arguments null.
                return Task.FromResult<ICollection<LprImageData>>(plateReads.Select(p => new LprImageData(p.ImageKey, p.Id.ToByteArray(), null, null)).ToList());
            }
        }

        /// <summary>A reads report result as the image loader and the export see it.</summary>
        private sealed class ReadsResult : ILazyImageLoadReportResultData, IExportableReportResult
        {
            /// <summary>
            /// Only the PlateRead column is filled; the image columns start as DBNull for the
            /// loader or export to fill.
            /// </summary>
            public DataTable Data { get; } = new DataTable();
            public ICollectionView DataView { get; }
            public bool IsFullExport => false;
            /// <summary>
            /// The export events are declared to satisfy the interface and are never raised here.
            /// </summary>
            public event EventHandler ExportStarted;
            public event EventHandler<ConversionStartedEventargs> ConversionStarted;
            public event EventHandler ExportCompleted;

            public ReadsResult(int rows)
            {
                // The column names match the image set the tests register: read, plate image and
                // context image.
                Data.Columns.Add("PlateRead", typeof(PlateRead));
                Data.Columns.Add("LprImage", typeof(byte[]));
                Data.Columns.Add("ContextImage", typeof(byte[]));
                for (int i = 0; i < rows; i++)
                    Data.Rows.Add(new PlateRead { Id = Guid.NewGuid(), Timestamp = new DateTime(2026, 1, 1).AddMinutes(i) });
                DataView = new ReportCollectionView(new object(), Data.DefaultView);
            }

            /// <summary>
            /// Returns the read id stored in the given row; the tests use it to build expected
            /// sequences.
            /// </summary>
            public Guid Read(int row) => ((PlateRead)Data.Rows[row]["PlateRead"]).Id;
        }

        private static (ReadsImageLoaderFactory, ImageService, ReportFieldCollection) Factory()
        {
            // The service is registered in the workspace before the factory is built, and the
            // factory only receives the workspace.
            var workspace = new HostWorkspace(ApplicationType.SecurityDesk);
            var service = new ImageService();
            workspace.Services.Register(service);
            var fields = new ReportFieldCollection { new Field("PlateRead", typeof(PlateRead), false), new Field("LprImage", typeof(byte[]), true) };
            return (new ReadsImageLoaderFactory(workspace), service, fields);
        }

        [Fact]
        public async Task ScrollingToRowsAsksTheImagesOfThePaddedRangeOnce()
        {
            var (factory, service, fields) = Factory();
            var result = new ReadsResult(100);
            // Cast to the concrete LprLazyImageLoader to reach LoadRangeAsync.
            var loader = (LprLazyImageLoader)factory.CreateImageLoader(result, fields);
            loader.RegisterImageSet("PlateRead", "LprImage", "ContextImage");

            // Rows 10 to 15 shown: a margin of 20% (1 row) each side, then, as images are missing, 20 rows more ahead.
            await loader.LoadRangeAsync(10, 15);

            // Range(9, 27) covers rows 9 through 35, so every id in that span must be asked
            // exactly once and in row order.
            Assert.Equal(Enumerable.Range(9, 27).Select(result.Read), service.Asked);
        }

        [Fact]
        public async Task TheExportPutsEachReadsImageIntoItsConvertedRow()
        {
            var (factory, service, fields) = Factory();
            var result = new ReadsResult(3);
            var export = factory.CreateExportManager(result, fields);
            export.RegisterImageSet("PlateRead", "LprImage", "ContextImage");
            // Wraps each row in a RowConversion, whose ConvertedValue the export fills in.
            var rows = result.Data.Rows.Cast<DataRow>().Select(r => new ReportResultBase.RowConversion(r)).ToList();

            await export.SetImagesAsync(rows, false);

            // Each row's LprImage must equal its own read id's bytes, showing that every row
            // received its read's image.
            Assert.Equal(Enumerable.Range(0, 3).Select(i => result.Read(i).ToByteArray()), rows.Select(r => (byte[])r["LprImage"].ConvertedValue));
        }
    }
}
