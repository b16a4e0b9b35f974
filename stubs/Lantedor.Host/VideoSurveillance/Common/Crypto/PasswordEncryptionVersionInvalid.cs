// Stand-in for the host platform's error for a video file encrypted with a version of the scheme the client does not know.
using System;

namespace Lantedor.VideoSurveillance.Common.Crypto
{
    public class PasswordEncryptionVersionInvalid : Exception
    {
        public PasswordEncryptionVersionInvalid(string message)
            : base(message)
        {
        }
    }
}
