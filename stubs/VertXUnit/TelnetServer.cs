// The unit's telnet shell, as the drivers use it: login and password prompts ("Login incorrect" for a wrong account),
// a "[user@name]# " prompt, and the few commands they send, worked on the unit's folder: ifconfig (eth0 with the unit's
// MAC), pwd, ls, cat, rm, echo "…" > file, df -k, ps, rpm -i and rpm_post_install (firmware install), service restarts,
// changeover (the unit restarts on the installed firmware), rollback, reboot. Anything else answers "not found".
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace VertXUnit
{
    internal sealed class TelnetServer : TcpService
    {
        public TelnetServer(Unit unit, int port) : base(unit, port)
        {
        }

        private string Prompt => "[" + Unit.Configuration.Username + "@" + Unit.Configuration.Name + "]# ";

        protected override void Serve(TcpClient client)
        {
            using (var stream = client.GetStream())
            {
                try
                {
                    // IAC WILL ECHO, IAC WILL SUPPRESS-GO-AHEAD
                    stream.Write(new byte[] { 255, 251, 1, 255, 251, 3 }, 0, 6);
                    while (true)
                    {
                        Write(stream, "\r\n" + Unit.Configuration.Name + " login: ");
                        var user = ReadLine(stream);
                        Write(stream, "Password: ");
                        var password = ReadLine(stream);
                        if (user == null || password == null)
                            return;
                        if (user == Unit.Configuration.Username && password == Unit.Configuration.Password)
                            break;
                        Write(stream, "\r\nLogin incorrect\r\n");
                    }
                    Write(stream, "\r\n" + Prompt);
                    string line;
                    while ((line = ReadLine(stream)) != null && line.Trim() != "exit")
                    {
                        Unit.Trace("telnet: " + line);
                        var output = Run(line.Trim());
                        Write(stream, (output.Length > 0 ? output.Replace("\n", "\r\n") + "\r\n" : string.Empty) + Prompt);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        internal string Run(string command)
        {
            var echo = Regex.Match(command, "^echo \"(.*)\" > (\\S+)$", RegexOptions.Singleline);
            if (echo.Success)
            {
                var text = Regex.Replace(echo.Groups[1].Value, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value);
                var file = Unit.LocalPath(echo.Groups[2].Value);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, text + "\n");
                return string.Empty;
            }
            var words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return string.Empty;
            switch (words[0])
            {
                case "ifconfig":
                    return "eth0      Link encap:Ethernet  HWaddr " + Unit.Configuration.MacAddress + "  \n          inet addr:" + Unit.Configuration.Address + "  Mask:255.255.255.0\n";
                case "ls":
                    var folder = Unit.LocalPath(words.Length > 1 ? words[1] : "/");
                    return Directory.Exists(folder) ? string.Join("\n", Directory.EnumerateFileSystemEntries(folder).Select(Path.GetFileName).OrderBy(n => n)) : "ls: " + words[1] + ": No such file or directory";
                case "cat":
                    var path = Unit.LocalPath(words.Length > 1 ? words[1] : string.Empty);
                    return File.Exists(path) ? File.ReadAllText(path).TrimEnd('\n') : "cat: " + words.ElementAtOrDefault(1) + ": No such file or directory";
                case "rm":
                    // In this stub, options such as -r are dropped and only files matching a name
                    // or pattern are deleted, so folders always stay, unlike rm -r, which removes
                    // them.
                    foreach (var target in words.Skip(1).Where(w => !w.StartsWith("-")))
                    {
                        var local = Unit.LocalPath(target);
                        var directory = Path.GetDirectoryName(local);
                        if (Directory.Exists(directory))
                            foreach (var file in Directory.GetFiles(directory, Path.GetFileName(local)))
                                File.Delete(file);
                    }
                    return string.Empty;
                case "pwd":
                    return "/";
                case "df":
                    // In this stub, df answers these fixed figures whatever the unit's folder
                    // holds, unlike df, which measures the mounted file systems.
                    return "Filesystem           1k-blocks      Used Available Use% Mounted on\n/dev/flash3              61440     20480     40960  33% /mnt/flash\n/dev/flash4              14336      1024     13312   7% /mnt/transfer";
                case "ps":
                    return Unit.ProcessList();
                case "rpm":
                    // In this stub, rpm only checks that the last word names an existing file and
                    // installs nothing, unlike rpm -i, which installs the package.
                    var package = Unit.LocalPath(words.LastOrDefault() ?? string.Empty);
                    return File.Exists(package) ? string.Empty : "error: open of " + words.LastOrDefault() + " failed: No such file or directory";
                case "/tmp/rpm/rpm_post_install":
                    return Unit.InstallFirmware();
                case "/sbin/changeover":
                    return Unit.Changeover();
                // In this stub, reboot only answers the shutdown text, and the connection and the
                // unit's state carry on, unlike a real reboot.
                case "reboot":
                    return "The system is going down NOW!\nSending SIGTERM to all processes";
                default:
                    if (words[0].StartsWith("/etc/init.d/") || words[0] == "/sbin/rollback" || words[0] == "pkill")
                        return words[0].StartsWith("/etc/init.d/") ? Unit.RunService(words[0].Substring(12), words.ElementAtOrDefault(1) ?? "start") : string.Empty;
                    return "sh: " + words[0] + ": not found";
            }
        }

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>One line of the client, telnet negotiation bytes left out.</summary>
        private static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0)
                    return null;
                if (b == 255)
                {
                    int verb = stream.ReadByte();
                    if (verb == 250)
                        while ((b = stream.ReadByte()) >= 0 && !(b == 255 && stream.ReadByte() == 240)) { }
                    else if (verb >= 251)
                        stream.ReadByte();
                    continue;
                }
                if (b == '\n')
                    return line.ToString();
                if (b != '\r' && b != 0)
                    line.Append((char)b);
            }
        }
    }
}
