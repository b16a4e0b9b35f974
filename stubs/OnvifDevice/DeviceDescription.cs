// Stand-in for an ONVIF device on the network: what the device answers with, read from "key = value" lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace OnvifDevice
{
    public class DeviceDescription
    {
        public string Manufacturer, Model, FirmwareVersion, SerialNumber, HardwareId;
        public int RtspPort = 554;
        public readonly List<ProfileDescription> Profiles = new List<ProfileDescription>();
        public readonly List<ImagingDescription> Imaging = new List<ImagingDescription>();
        public readonly List<EventDescription> Events = new List<EventDescription>();

        public static DeviceDescription Load(string path) => Parse(File.ReadAllLines(path));

        public static DeviceDescription Parse(IEnumerable<string> lines)
        {
            var d = new DeviceDescription();
            foreach (var raw in lines)
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int eq = line.IndexOf('=');
                if (eq < 0) throw new FormatException("Expected 'key = value': " + line);
                string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                var parts = value.Split(',').Select(p => p.Trim()).ToArray();
                switch (key)
                {
                    case "Manufacturer": d.Manufacturer = value; break;
                    case "Model": d.Model = value; break;
                    case "FirmwareVersion": d.FirmwareVersion = value; break;
                    case "SerialNumber": d.SerialNumber = value; break;
                    case "HardwareId": d.HardwareId = value; break;
                    case "RtspPort": d.RtspPort = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "Profile":
                        var size = parts[4].Split('x');
                        d.Profiles.Add(new ProfileDescription
                        {
                            Token = parts[0], Name = parts[1], VideoSourceToken = parts[2], Encoding = parts[3],
                            Width = int.Parse(size[0], CultureInfo.InvariantCulture), Height = int.Parse(size[1], CultureInfo.InvariantCulture)
                        });
                        break;
                    case "Imaging":
                        d.Imaging.Add(new ImagingDescription
                        {
                            VideoSourceToken = parts[0], Brightness = F(parts[1]), ColorSaturation = F(parts[2]), Contrast = F(parts[3]), Sharpness = F(parts[4])
                        });
                        break;
                    case "Event":
                        d.Events.Add(new EventDescription { Topic = parts[0], ItemName = parts[1], ItemValue = parts[2] });
                        break;
                    default: throw new FormatException("Unknown key: " + key);
                }
            }
            return d;
        }

        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    }

    public class ProfileDescription
    {
        public string Token, Name, VideoSourceToken, Encoding;
        public int Width, Height;
    }

    public class ImagingDescription
    {
        public string VideoSourceToken;
        public float Brightness, ColorSaturation, Contrast, Sharpness;
    }

    public class EventDescription
    {
        public string Topic, ItemName, ItemValue;
    }
}
