/*
 * Holds a raw SEI payload as additional stream info. ToString writes each byte as two uppercase
 * hex digits separated by spaces, so bytes 10 and 255 give "0A FF".
 */
using System.Linq;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common;

[DataContract]
public class SeiAdditionalInfo : IStreamAdditionalInfo
{
    [DataMember]
    public byte[] SeiPayload { get; private set; }

    public StreamAdditionalInfoKind Kind => StreamAdditionalInfoKind.Sei;

    public SeiAdditionalInfo(byte[] seiPayload)
    {
        Guard.NotNull(seiPayload, nameof(seiPayload));
        SeiPayload = seiPayload;
    }

    public override string ToString()
    {
        return SeiPayload.Select(b => b.ToString("X02")).StringJoin(" ");
    }
}
