using System;

namespace Lantedor.StreamManagement
{
    /// <summary>
    /// PlaybackInstanceToken is an identifier used to recognized playback instances
    /// in playback sessions (see PlaybackSession.InstanceTokens).
    /// </summary>
    public class PlaybackInstanceToken
    {
        /// <summary>
        /// Unlimited playback session token.
        /// It is assigned when session is not allowed to timeout due to inactivity,
        /// no matter how many components or players are playing.
        /// </summary>
        public static PlaybackInstanceToken Unlimited = new PlaybackInstanceToken(new Guid(0xabcde927, 0x37fc, 0x438a, 0x92, 0x20, 0x3e, 0xff, 0xcc, 0xfa, 0xbf, 0xab));

        /// <summary>
        /// A serialized token is "playback:" followed by a braced GUID ("B" format), for example
        /// "playback:{xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}".
        /// </summary>
        private const char Delimiter = ':';

        private const string GuidSerializationFormat = "B";

        private const string TokenIdentifier = "playback";

        private readonly Guid m_token;

        public PlaybackInstanceToken()
            : this(Guid.NewGuid())
        {
        }

        public PlaybackInstanceToken(Guid token)
        {
            m_token = token;
        }

        /// <summary>
        /// Returns null, never throws, on null or empty input, a missing or wrong prefix, extra
        /// colons, or a GUID not in braced form.
        /// </summary>
        public static PlaybackInstanceToken Deserialize(string token)
        {
            if (string.IsNullOrEmpty(token))
                return null;

            var tokenArray = token.Split(Delimiter);
            if (tokenArray.Length != 2 || tokenArray[0] != TokenIdentifier)
                return null;

            if (!Guid.TryParseExact(tokenArray[1], GuidSerializationFormat, out var guid))
                return null;

            return new PlaybackInstanceToken(guid);
        }

        /// <summary>
        /// Equality depends only on the GUID, so a deserialized token equals the instance it came
        /// from, including Unlimited.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is PlaybackInstanceToken other && other.m_token == m_token;
        }

        public override int GetHashCode()
        {
            return m_token.GetHashCode();
        }

        public string Serialize()
        {
            return $"{TokenIdentifier}{Delimiter}{m_token.ToString(GuidSerializationFormat)}";
        }

        public override string ToString()
        {
            return Serialize();
        }
    }
}
