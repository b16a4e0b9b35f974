/*
 * Pairs a signing format with the raw signature bytes it describes.
 */
using System;

namespace TelroTo.Business.Signing
{
    public class Signature
    {
        public SigningFormat Format { get; set; }
        public Byte[] Data { get; set; }
    }
}
