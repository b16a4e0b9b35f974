/*
 * Runs the SendRequestToGUS program's entry point with its GUS base address pointed at a local
 * HttpListener, and checks the single request the program sends. A second test checks how
 * ParameterHelper.GetArguments reads odd argument lists.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using GusCommunicator;
using SendRequestToGUS;
using Xunit;

namespace GusCommunicator.Tests
{
    public class SendRequestToGusTests
    {
        [Fact]
        public void Program_posts_the_installation_result_with_the_password_header()
        {
            // Binding to port 0 makes the system pick a free port. The listener is stopped at once
            // so that HttpListener can take the same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var http = new HttpListener();
            http.Prefixes.Add($"http://127.0.0.1:{port}/");
            http.Start();
            try
            {
                // GusBaseUri is static, so the program's request goes to this listener.
                Constants.GusBaseUri = $"http://127.0.0.1:{port}/";
                // GetContext blocks until a request arrives, so it runs on a background task while
                // the test thread runs the program.
                var received = Task.Run(() =>
                {
                    var context = http.GetContext();
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream))
                        body = reader.ReadToEnd();
                    var result = (context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.Headers["Authorization"], body);
                    // Answers 401; the assertions below cover only what the program sent.
                    context.Response.StatusCode = 401;
                    context.Response.Close();
                    return result;
                });

                // -e names the installation error and -u true asks for update checks. They reach
                // the JSON as InstallationError 1 and CheckForUpdates true.
                typeof(ParameterHelper).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "-e", "FiveSixAutoVuUnsupported", "-u", "true" } });

                // Waits at most 10 seconds, so a program that never posts fails the test instead
                // of hanging it.
                Assert.True(received.Wait(10000));
                var (method, path, authorization, json) = received.Result;
                Assert.Equal("POST", method);
                Assert.Equal("/api/v1/Settings/SoftwareInstallationComleted", path);
                Assert.Equal("ScAuthentication " + Constants.GusPassword, authorization);
                Assert.Contains("\"CheckForUpdates\":true", json);
                Assert.Contains("\"InstallationError\":1", json);
            }
            finally
            {
                http.Close();
            }
        }

        [Fact]
        public void Arguments_parse_a_lone_value_and_drop_a_flag_without_value()
        {
            // A value with no flag in front of it still sets CheckForUpdates, here to false.
            var lone = ParameterHelper.GetArguments(new[] { "false" });
            Assert.False(lone.CheckForUpdates);

            // -e is followed by another flag, so it gets no value. Neither field is set:
            // CheckForUpdates stays null and InstallationError stays None.
            var dangling = ParameterHelper.GetArguments(new[] { "-e", "-u", "true" });
            Assert.Null(dangling.CheckForUpdates);
            Assert.Equal(InstallationErrorCode.None, dangling.InstallationError);
        }
    }
}
