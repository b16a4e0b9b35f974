// Stand-in for an ONVIF device on the network: runs the SOAP device stand-in until Enter is pressed (or it is killed).
using System;
using System.IO;

namespace OnvifDevice
{
    public static class Program
    {
        /// <summary>Usage: OnvifDevice.exe &lt;listen prefix, e.g. http://127.0.0.1:8080/&gt; [device description file]</summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: OnvifDevice.exe <listen prefix, e.g. http://127.0.0.1:8080/> [device.txt]");
                return 2;
            }
            string file = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device.txt");
            using (var device = new DeviceStandIn(DeviceDescription.Load(file), args[0].EndsWith("/") ? args[0] : args[0] + "/"))
            {
                device.Start();
                Console.WriteLine("ONVIF device stand-in: " + device.DeviceServiceAddress + " (Enter stops it)");
                // Started in the background (no input), it runs until it is killed.
                if (Console.ReadLine() == null) System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            return 0;
        }
    }
}
