// Stand-in for the SDK's CameraConfigurationQuery: one row per asked camera with its stream configuration
// and its unit's firmware and address.
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Lantedor.Sdk.Entities;

namespace Lantedor.Sdk.Queries
{
    public class CameraConfigurationQuery : ReportQuery
    {
        internal CameraConfigurationQuery(Engine engine) : base(engine) { }

        public Collection<Guid> Cameras { get; set; } = new Collection<Guid>();

        protected override DataTable Run()
        {
            var table = new DataTable("CameraConfiguration");
            foreach (var column in new[] { "Model", "StreamUsage", "VideoFormat", "Resolution", "RecordingMode", "NetworkSetting", "MulticastAddress", "Port", "Trickling", "FrameRate", "UnitFirmwareVersion", "UnitIpAddress" })
                table.Columns.Add(column, typeof(string));
            foreach (var column in new[] { "BitRate", "ImageQuality", "KeyFrameInterval", "KeyFrameIntervalUnits", "RetentionPeriod" })
                table.Columns.Add(column, typeof(int));
            table.Columns.Add("Guid", typeof(Guid));
            foreach (var camera in Engine.Directory.Entities.OfType<Camera>().Where(c => Cameras.Contains(c.Guid)))
            {
                var unit = Engine.GetEntity(camera.Unit) as VideoUnit;
                var row = table.NewRow();
                row["Guid"] = camera.Guid;
                row["Model"] = camera.Model; row["StreamUsage"] = camera.StreamUsage; row["VideoFormat"] = camera.VideoFormat;
                row["Resolution"] = camera.Resolution; row["RecordingMode"] = camera.RecordingMode; row["NetworkSetting"] = camera.NetworkSetting;
                row["MulticastAddress"] = camera.MulticastAddress; row["Port"] = camera.Port; row["Trickling"] = camera.Trickling;
                row["FrameRate"] = camera.FrameRate; row["UnitFirmwareVersion"] = unit?.FirmwareVersion ?? ""; row["UnitIpAddress"] = unit?.IPAddress ?? "";
                row["BitRate"] = camera.BitRate; row["ImageQuality"] = camera.ImageQuality; row["KeyFrameInterval"] = camera.KeyFrameInterval;
                row["KeyFrameIntervalUnits"] = camera.KeyFrameIntervalUnits; row["RetentionPeriod"] = camera.RetentionPeriod;
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
