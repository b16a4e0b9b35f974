/*
 * Exception type that carries only a caller-supplied message.
 */
using System;

namespace Lantedor.Archiver.Common.BlockRecomposition
{
    public class BlockMissingException : Exception
    {
        public BlockMissingException(string message)
            : base(message)
        {
        }
    }
}
