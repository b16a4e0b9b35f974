using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.ServiceModel.Host
{
    /// <summary>
    /// A helper data class to simplify the transport of inter-process creation data.
    /// </summary>
    public class ServiceDomainInitializationData
    {
        private const char ValueSeparator = ',';

        /// <summary>
        /// The server id.
        /// </summary>
        public Guid ServerId { get; set; }

        /// <summary>
        /// The master endpoint url.
        /// </summary>
        public string? HostEndpoint { get; set; }

        /// <summary>
        /// The sub domain identifier.
        /// </summary>
        public string? ServiceDomainId { get; set; }

        /// <summary>
        /// The loading strategy.
        /// </summary>
        public string? LoadingStrategy { get; set; }

        /// <summary>
        /// The default domain integrity level.
        /// </summary>
        public string? IntegrityLevel { get; set; }

        /// <summary>
        /// A named pipe endpoint used to send messages to the peer.
        /// If two peers talk (explicitly or through the host), they have complementing endpoints.
        /// WritePipe of one peer is the ReadPipe of the other.
        /// </summary>
        public string? WritePipe { get; set; }

        /// <summary>
        /// A named pipe endpoint used to read messages from the peer.
        /// If two peers talk (explicitly or through the host), they have complementing endpoints.
        /// ReadPipe of one peer is the WritePipe of the other.
        /// </summary>
        public string? ReadPipe { get; set; }

        /// <summary>
        /// Gets or sets the parent process id. 
        /// </summary>
        public int ParentProcessId { get; set; }

        /// <summary>
        /// Check if the current object is valid.
        /// </summary>
        private void EnsureIsValid()
        {
            if (ServerId == Guid.Empty) throw new InvalidOperationException("ServerId was not set");
            if (string.IsNullOrWhiteSpace(HostEndpoint)) throw new InvalidOperationException("HostEndpoint was not set");
            if (string.IsNullOrWhiteSpace(ServiceDomainId)) throw new InvalidOperationException("ServiceDomainId was not set");
            if (string.IsNullOrWhiteSpace(LoadingStrategy)) throw new InvalidOperationException("LoadingStrategy was not set");
            if (string.IsNullOrWhiteSpace(WritePipe)) throw new InvalidOperationException("WritePipe was not set");
            if (string.IsNullOrWhiteSpace(ReadPipe)) throw new InvalidOperationException("ReadPipe was not set");
        }

        /// <summary>
        /// Produces the string representation of the service domain initialization data.
        /// </summary>
        public string SerializeToString()
        {
            StringBuilder textForm = new StringBuilder();
            void WriteValue(object value)
            {
                textForm.Append(value);
                textForm.Append(ValueSeparator);
            }
            void WriteString(string s)
            {
                // Free-text fields are Base64 encoded so a comma or newline inside them cannot
                // break the comma-separated line.
                WriteValue(Convert.ToBase64String(s_utf8Encoding.GetBytes(s)));
            }

            // Validation runs before writing so the parent never sends a line that the child would
            // reject.
            EnsureIsValid();

            // Keep synced with Deserialize
            WriteValue(ServerId);
            WriteString(HostEndpoint!);
            WriteString(ServiceDomainId!);
            // LoadingStrategy and IntegrityLevel are written raw, so they must not contain a comma
            // or newline.
            WriteValue(LoadingStrategy!);
            // A null IntegrityLevel appends nothing, leaving an empty field that reads back as an
            // empty string.
            WriteValue(IntegrityLevel!);
            WriteString(WritePipe!);
            WriteString(ReadPipe!);
            WriteValue(ParentProcessId);

            // Removes the trailing separator left by the last WriteValue and ends the record with
            // a newline so ReadLine can take exactly one line.
            textForm.Length--;
            textForm.Append('\n');

            return textForm.ToString(0, textForm.Length);
        }

        // Use UTF8 with no byte order mark produces ID that support any language
        private static readonly Encoding s_utf8Encoding = new UTF8Encoding(false, false);

        /// <summary>
        /// Reads the service domain initialization data from a line of text.
        /// </summary>
        /// <param name="textForm">The text form of this object (produced using ToString()).</param>
        public static ServiceDomainInitializationData Deserialize(string textForm)
        {
            return Deserialize(new StringReader(textForm));
        }

        /// <summary>
        /// Reads the service domain initialization data from a line of text.
        /// </summary>
        /// <param name="reader">A reader on the text form of this object (produced using ToString()).</param>
        public static ServiceDomainInitializationData Deserialize(TextReader reader)
        {
            // If the reader is a string reader, it was constructed from in-memory data, that
            // will be used when in an environment that doesn't provide a stdin (GL). Otherwise,
            // we have a std-in bound stream.
            if (reader is StringReader)
            {
                // In-memory data is available at once, so no timeout is armed.
                return DeserializeRaw(reader);
            }

            using var cancellationSource = new CancellationTokenSource();
            // If stdin yields no line within 30 seconds, the failure is reported to stderr; the
            // continuation runs only when the delay completes uncancelled.
            _ = Task.Delay(TimeSpan.FromSeconds(30), cancellationSource.Token)
                .ContinueWith(t => OnReadInputTimeout(), CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);

            var output = DeserializeRaw(reader);
            // Cancelling after a successful read stops the timeout from firing; if DeserializeRaw
            // throws, disposing the source does not cancel it.
            cancellationSource.Cancel();
            return output;
        }


        /// <summary>
        /// Handle the read InputTimeout.
        /// </summary>
        private static void OnReadInputTimeout()
        {            
            ServiceDomainRunner.Fail("Failed to read the input init data");
            // This exception is raised on a thread-pool continuation and is not observed by the
            // blocked reader.
            throw new TimeoutException("Timeout reading input data");
        }

        /// <summary>
        /// Reads the service domain initialization data from a line of text.
        /// </summary>
        /// <param name="reader">A reader on the text form of this object (produced using ToString()).</param>
        private static ServiceDomainInitializationData DeserializeRaw(TextReader reader)
        {
            // Only the first line is read; for example a serialized record is
            // "guid,b64,b64,strategy,level,b64,b64,1234".
            string textForm = reader.ReadLine() ?? throw new IOException("Did not read any data");
            var parts = textForm.Split(ValueSeparator);
            // Throws FormatException on invalid Base64 and IndexOutOfRange if fewer than eight
            // fields arrive; both surface as BadStartup in the runner.
            string ReadString(int id) => s_utf8Encoding.GetString(Convert.FromBase64String(parts[id]));

            // Keep synced with Serialize
            ServiceDomainInitializationData result = new ServiceDomainInitializationData
            {
                // Do not change any index or it will break the mechanism between a parent process and a subprocess that don't have the same bits (build/compilation)
                ServerId = new Guid(parts[0]),
                HostEndpoint = ReadString(1),
                ServiceDomainId = ReadString(2),
                LoadingStrategy = parts[3],
                IntegrityLevel = parts[4],
                WritePipe = ReadString(5),
                ReadPipe = ReadString(6),
                ParentProcessId = int.Parse(parts[7]),
                
            };
            // Only presence is checked; IntegrityLevel and ParentProcessId are not validated.
            result.EnsureIsValid(); // Do some simple consistency check, no data sanity check
            return result;
        }
    }
}
