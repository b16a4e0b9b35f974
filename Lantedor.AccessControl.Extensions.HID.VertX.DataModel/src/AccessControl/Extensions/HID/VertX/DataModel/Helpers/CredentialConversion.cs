namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers
{
    /// <summary>
    /// Static utility class to trim value of the credential bytes
    /// </summary>
    public static class CredentialConversion
    {
        /// <summary>
        /// Trims the VertX credential string to the number of hex characters needed
        /// for the bit count (rounded up to whole bytes), keeping the leading characters.
        /// Returns null when the bit count is out of range or the string is too short.
        /// </summary>
        /// <param name="sVertX">The credential string as read from VertX</param>
        /// <param name="nBitCount">The number of bits of the credential</param>
        public static string SwitchBytesVertXToSynergis(string sVertX, int nBitCount)
        {
            if (nBitCount < 1 || nBitCount > 128 || string.IsNullOrEmpty(sVertX))
                return null;

            // The bit count is rounded up to a whole number of bytes, then shifted by 2 to get hex
            // characters, two per byte. For example, 26 bits becomes 32, which gives 8 characters;
            // 128 bits gives 32.
            int maskByteCount = ((nBitCount % 8 == 0) ? nBitCount : nBitCount + 8 - nBitCount % 8) >> 2;
            if (sVertX.Length == maskByteCount)
            {
                return sVertX;
            }
            else if (sVertX.Length < maskByteCount)
            {
                return null; // not enough data
            }
            else
            {
                // Longer input keeps the leading characters, e.g. 10 characters at 26 bits keeps
                // the first 8.
                return sVertX.Substring(0, maskByteCount);
            }
        }

        /// <summary>
        /// Trims the Synergis credential string to the number of hex characters needed
        /// for the bit count (rounded up to whole bytes), keeping the trailing characters.
        /// Returns null when the bit count is out of range or the string is too short.
        /// </summary>
        /// <param name="sSynergis">The credential string as stored in Synergis</param>
        /// <param name="nBitCount">The number of bits of the credential</param>
        public static string SwitchBytesSynergisToVertX(string sSynergis, int nBitCount)
        {
            if (nBitCount < 1 || nBitCount > 128 || string.IsNullOrEmpty(sSynergis))
                return null;

            // Same sizing as the other direction: bits rounded up to whole bytes, then two hex
            // characters per byte.
            int maskByteCount = ((nBitCount % 8 == 0) ? nBitCount : nBitCount + 8 - nBitCount % 8) >> 2;
            if (sSynergis.Length == maskByteCount)
            {
                return sSynergis;
            }
            else if (sSynergis.Length < maskByteCount)
            {
                return null; // not enough data
            }
            else
            {
                // Longer input keeps the trailing characters, so the result is right-aligned.
                return sSynergis.Substring((sSynergis.Length - maskByteCount), maskByteCount);
            }
        }
    }
}
