/*
 * Holds one block's time, optional size and MD5 hash string, all set once by the constructor, and
 * declares an exception that carries only a message.
 */
namespace Lantedor.Archiver.Common.BlockRecomposition
{
    using System;
    using Lantedor.Utils;

    public class BlockDefinition
    {
        public DateTime BlockTime { get; }

        public int? Size { get; }

        public string Md5Hash { get; }

        public BlockDefinition(DateTime blockTime, int? size, string md5Hash)
        {
            BlockTime = blockTime;
            Size = size;
            Md5Hash = md5Hash;
        }

        public override string ToString()
        {
            // A null Size formats as empty text, so the result then starts with " at ".
            return string.Format("{0} at {1}", Size, Utilities.ToLogTime(BlockTime, true));
        }
    }

    public class BlockExistException : Exception
    {
        public BlockExistException(string message)
            : base(message)
        {
        }
    }
}
