// The unit's FTP server over its folder, for the drivers' file transfers (configuration files, card database,
// firmware package): log-on with the unit's account, passive or active (PORT) mode, STOR, RETR, SIZE, DELE, LIST/NLST, MKD, CWD, PWD.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace VertXUnit
{
    internal sealed class FtpServer : TcpService
    {
        public FtpServer(Unit unit, int port) : base(unit, port)
        {
        }

        protected override void Serve(TcpClient client)
        {
            using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
            using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                string user = null, directory = "/";
                bool loggedOn = false;
                TcpListener passive = null;
                IPEndPoint active = null;
                try
                {
                    writer.WriteLine("220 " + Unit.Configuration.Name + " FTP server ready");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        int space = line.IndexOf(' ');
                        var verb = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
                        var argument = space < 0 ? string.Empty : line.Substring(space + 1);
                        Unit.Trace("ftp: " + (verb == "PASS" ? "PASS ***" : line));
                        if (!loggedOn && verb != "USER" && verb != "PASS" && verb != "QUIT")
                        {
                            writer.WriteLine("530 Please login with USER and PASS");
                            continue;
                        }
                        string Full(string path) => path.StartsWith("/") ? path : directory.TrimEnd('/') + "/" + path;
                        switch (verb)
                        {
                            case "USER": user = argument; writer.WriteLine("331 Password required"); break;
                            case "PASS":
                                loggedOn = user == Unit.Configuration.Username && argument == Unit.Configuration.Password;
                                writer.WriteLine(loggedOn ? "230 Logged in" : "530 Login incorrect");
                                break;
                            case "SYST": writer.WriteLine("215 UNIX Type: L8"); break;
                            case "PWD": writer.WriteLine("257 \"" + directory + "\""); break;
                            case "CWD":
                                var target = Full(argument);
                                if (Directory.Exists(Unit.LocalPath(target))) { directory = target; writer.WriteLine("250 OK"); }
                                else writer.WriteLine("550 No such directory");
                                break;
                            case "TYPE": case "MODE": case "STRU": case "OPTS": case "NOOP": writer.WriteLine("200 OK"); break;
                            case "PASV":
                                passive?.Stop();
                                passive = new TcpListener(Unit.Configuration.Address, 0);
                                passive.Start();
                                int port = ((IPEndPoint)passive.LocalEndpoint).Port;
                                writer.WriteLine("227 Entering Passive Mode (" + Unit.Configuration.Address.ToString().Replace('.', ',') + "," + (port >> 8) + "," + (port & 255) + ")");
                                break;
                            case "PORT":
                                var numbers = argument.Split(',').Select(int.Parse).ToArray();
                                active = new IPEndPoint(IPAddress.Parse(string.Join(".", numbers.Take(4))), numbers[4] << 8 | numbers[5]);
                                writer.WriteLine("200 PORT command successful");
                                break;
                            case "SIZE":
                                var sized = Unit.LocalPath(Full(argument));
                                writer.WriteLine(File.Exists(sized) ? "213 " + new FileInfo(sized).Length : "550 No such file");
                                break;
                            case "DELE":
                                var deleted = Unit.LocalPath(Full(argument));
                                if (File.Exists(deleted)) { File.Delete(deleted); writer.WriteLine("250 Deleted"); }
                                else writer.WriteLine("550 No such file");
                                break;
                            case "MKD": Directory.CreateDirectory(Unit.LocalPath(Full(argument))); writer.WriteLine("257 Created"); break;
                            case "RETR": case "STOR": case "LIST": case "NLST":
                                Transfer(verb, Full(argument), passive, active, writer);
                                passive = null;
                                active = null;
                                break;
                            case "QUIT": writer.WriteLine("221 Bye"); return;
                            default: writer.WriteLine("502 Command not implemented"); break;
                        }
                    }
                }
                catch (IOException)
                {
                }
                finally
                {
                    passive?.Stop();
                }
            }
        }

        private void Transfer(string verb, string path, TcpListener passive, IPEndPoint active, StreamWriter writer)
        {
            if (passive == null && active == null)
            {
                writer.WriteLine("425 Use PASV or PORT first");
                return;
            }
            var local = Unit.LocalPath(verb == "LIST" || verb == "NLST" ? (path.EndsWith("/-l") || path.EndsWith("/-la") ? path.Substring(0, path.LastIndexOf('/')) : path) : path);
            if (verb == "RETR" && !File.Exists(local))
            {
                passive?.Stop();
                writer.WriteLine("550 No such file");
                return;
            }
            writer.WriteLine("150 Opening data connection");
            using (var data = passive != null ? passive.AcceptTcpClient() : new TcpClient(active.AddressFamily))
            {
                if (passive == null)
                    data.Connect(active);
                var stream = data.GetStream();
                switch (verb)
                {
                    case "RETR":
                        using (var file = File.OpenRead(local))
                            file.CopyTo(stream);
                        break;
                    case "STOR":
                        Directory.CreateDirectory(Path.GetDirectoryName(local));
                        using (var file = File.Create(local))
                            stream.CopyTo(file);
                        Unit.Trace("File received: " + path);
                        break;
                    default:
                        var names = Directory.Exists(local) ? Directory.EnumerateFileSystemEntries(local).Select(Path.GetFileName).OrderBy(n => n) : Enumerable.Empty<string>();
                        var listing = Encoding.ASCII.GetBytes(string.Concat(names.Select(n => n + "\r\n")));
                        stream.Write(listing, 0, listing.Length);
                        break;
                }
            }
            passive?.Stop();
            writer.WriteLine("226 Transfer complete");
        }
    }
}
