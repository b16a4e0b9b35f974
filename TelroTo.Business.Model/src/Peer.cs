using System;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Represents peer used for the web request proxy.
    /// </summary>
    public class Peer
    {
        /// <summary>
        /// Gets the protocol.
        /// </summary>
        /// <value> The protocol. </value>
        public string Protocol { get; }

        /// <summary>
        /// Gets the host.
        /// </summary>
        /// <value> The host. </value>
        public string Host { get; }

        /// <summary>
        /// Gets the port.
        /// </summary>
        /// <value> The port. </value>
        public int Port { get; }

        /// <summary>
        /// Gets the token.
        /// </summary>
        /// <value> The token. </value>
        public string Token { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Peer"/> class.
        /// </summary>
        /// <param name="protocol"> The protocol. </param>
        /// <param name="host"> The host. </param>
        /// <param name="port"> The port. </param>
        public Peer(string protocol, string host, int port)
        {
            // Token is never set here, so it stays null for every peer built through this
            // constructor.
            Protocol = protocol;
            Host = host;
            Port = port;
        }

        /// <summary>
        /// Tries get URI from peer.
        /// </summary>
        /// <returns> The <see cref="Uri"/>. </returns>
        public Uri TryGetUri()
        {
            // The scheme is always https, whatever Protocol holds. A host or port that cannot form
            // an absolute URI makes TryCreate fail instead of throwing.
            if (!Uri.TryCreate($"{Uri.UriSchemeHttps}://{Host}:{Port}", UriKind.Absolute, out var uri))
            {
                // Callers must handle null: this is the only failure signal.
                return null;
            }

            return uri;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"{Protocol}://{Host}:{Port}";
        }
    }
}
