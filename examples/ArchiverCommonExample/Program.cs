// Example of 044 (Lantedor.Archiver.Common), doing the Archiver role's part: picks the default archiving drive, backup
// folder and minimum free space of each drive from a file's drive list with ArchiverConfigHelper, then runs a
// correlation query for one event type through the role's camera events data source; the role's report queries are
// answered from the file's events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Archiver.Common;
using Lantedor.Archiver.Common.Correlation;
using Lantedor.Correlation;
using Lantedor.Sentinel.Common.DataSet.Correlation;
using Lantedor.Sentinel.Common.DataSet.VideoEventDataSet;
using Lantedor.Synergis.Common.BusinessObjects;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Correlation;
using Lantedor.VideoSurveillance.BusinessObjects;
using ArchiverCommonExample;
using SMCUnitExample.Host;

internal static class Program
{
    /// <summary>Usage: ArchiverCommonExample &lt;file&gt; [event type, as the data source offers it] (lines: drive, event; see archiver.txt).</summary>
    private static async Task Main(string[] args)
    {
        var drives = new List<XmlDrive>();
        var sizes = new Dictionary<XmlDrive, FileSize>();
        var events = new CameraEvents();
        foreach (var fields in File.ReadLines(args[0]).Where(l => l.Length > 0 && l[0] != '#').Select(l => l.Split(' ')))
        {
            if (fields[0] == "drive")
            {
                drives.Add(new XmlDrive(fields[1], XmlDrive.DefaultDiskDirectory, 0, fields[2] == "local", true));
                sizes[drives.Last()] = FileSize.FromGigs(double.Parse(fields[3], CultureInfo.InvariantCulture));
            }
            else if (fields[0] == "event")
            {
                events.Feed(Guid.Parse(fields[1]), DateTime.Parse(fields[2], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal),
                    (EventType)Enum.Parse(typeof(EventType), fields[3]), int.Parse(fields[4], CultureInfo.InvariantCulture));
            }
        }

        ArchiverConfigHelper.GetArchiverDefaultDrives(drives, out var archiving, out var backup);
        Console.WriteLine($"archiving on {archiving?.FilePath}, backup in {backup}");
        foreach (var drive in drives)
            Console.WriteLine($"  {drive.FilePath} ({(drive.Local ? "local" : "network")}, {sizes[drive].TotalGigs} GB): keep {ArchiverConfigHelper.GetDefaultMinDiskSpace(sizes[drive]).TotalGigs} GB free");

        var role = Guid.NewGuid();
        var source = new EventsDataSource();
        source.Initialize(new HostDatastore(role) { ReportManager = events }, role);
        var offered = source.Registration.SupportedSearchParameters.Single(p => p.FieldName == EventsDataSource.Field_Query_EventTypes).AdditionalMetadata;
        Console.WriteLine($"event types offered: {offered}");
        var query = new CorrelationDataSourceQuery();
        foreach (VideoEventsRow row in events.Events.Rows)
            query.QueryEntities[row.CameraGuid] = EntityType.Camera;
        query.AdditionalParameters.Add(new CorrelationSearchParameter { FieldName = EventsDataSource.Field_Query_EventTypes, Value = args.Length > 1 ? args[1] : offered.Split(',')[0] });
        await source.QueryAsync(query, datums =>
        {
            foreach (var datum in datums)
                Console.WriteLine($"{datum.TimestampUtc:s}Z {datum.AdditionalParameters["Title"]} on camera {datum.AdditionalParameters["CameraId"]}: {datum.AdditionalParameters["Description"]}");
        }, CancellationToken.None);
    }
}
