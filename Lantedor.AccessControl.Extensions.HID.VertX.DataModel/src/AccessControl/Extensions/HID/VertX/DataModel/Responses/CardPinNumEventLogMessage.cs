/*
 * Parses a reader event-log line that carries a raw card code in hex and its bit length in tokens
 * 10 and 11. It converts the line into a denied access entry with subtype Other. The credential
 * comes from GetCredential, fed with that code and length, and the reader from GetReader.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Interfaces;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Config.Enumerations;
using System;
using System.Collections.Generic;
using AccessDecision = Lantedor.AccessControl.Interfaces.AccessDecision;
using OfflineLogEntry = Lantedor.Sentinel.Common.Interfaces.DeviceExtension.OfflineLogEntry;
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
  public sealed class CardPinNumEventLogMessage : ReaderEventLogMessage, IAccessLogConvertible
  {
    private string m_sCardHexCode = string.Empty;
    private uint m_nBitLength;

    public uint BitLength => m_nBitLength;

    public string CardHexCode => m_sCardHexCode;

    public CardPinNumEventLogMessage(string sData, IReader[] arrReaders)
      : base(sData, arrReaders)
    {
      // Only a line with exactly 12 tokens is read here; any other count leaves CardHexCode empty
      // and BitLength 0, with validity as the base set it.
      if (IsValid && m_arrTokens != null && m_arrTokens.Length == 12)
      {
        if (string.IsNullOrEmpty(m_arrTokens[10]))
        {
          // An empty card code makes the message invalid, so conversion returns null.
          IsValid = false;
        }
        else
        {
          m_sCardHexCode = m_arrTokens[10];
          if (!uint.TryParse(m_arrTokens[11], out m_nBitLength))
            IsValid = false;
        }
      }
    }

    public OfflineLogEntry.AccessDecision ConvertToAccessLog(
      ExtensionBase oVertXExtension)
    {
      OfflineLogEntry.AccessDecision accessDecision = null;
      if (IsValid)
      {
        Lantedor.Sentinel.Common.Interfaces.Credentials.ICredential credential = GetCredential(CardHexCode, BitLength);
        IReader reader = GetReader();
        // If either the reader or the credential cannot be resolved, no entry is built and null is
        // returned.
        if (reader != null && credential != null)
          accessDecision = new OfflineLogEntry.AccessDecision(MessageTime, new AccessDecision.Denied(AccessPointDeniedEventSubType.Other), (IEnumerable<Lantedor.Sentinel.Common.Interfaces.Credentials.ICredential>) new Lantedor.Sentinel.Common.Interfaces.Credentials.ICredential[1]
          {
                    credential
          }, reader.UniqueID, null, null, new bool?(), new Guid?(), null);
      }
      return accessDecision;
    }
  }
}
