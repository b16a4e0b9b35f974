/*
 * Token version 1 as a const, compiled into callers, who need rebuilding when it changes.
 */
namespace TelroTo.Common.Authentication.Constants
{
    public static class TokenParameters
    {
        public const int TokenVersion = 1;
    }
}
