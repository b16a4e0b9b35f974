/*
 * Pairs an encoded frame's payload with its numeric id.
 */
namespace Lantedor.Media.Video.Decoding
{
	public struct EncodedFrame
	{
		public long Id { get; }
		public byte[] Data { get; }

		public EncodedFrame(long id, byte[] data)
		{
			this.Id = id;
			this.Data = data;
		}
	}
}
