/*
 * Parses a reader event-log line that carries a card's unique id and turns it into an offline
 * access-log entry. The base constructor tokenizes the line and sets IsValid, and this constructor
 * then reads the unique id from token 10. ConvertToAccessLog picks a granted or denied decision
 * from the task and event codes. It then looks up the credential by unique id in the unit's
 * database config and resolves the reader. It attaches one or two of that credential's linked
 * credentials, depending on whether the reader is configured for card-and-PIN. Every failed lookup
 * is traced and yields null.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Interfaces;
using Lantedor.AccessControl.Utils;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using AccessDecision = Lantedor.AccessControl.Interfaces.AccessDecision;
using OfflineLogEntry = Lantedor.Sentinel.Common.Interfaces.DeviceExtension.OfflineLogEntry;
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
  public class CardIdEventLogMessage : ReaderEventLogMessage, IAccessLogConvertible, IUniqueIdProvider
  {
    private uint m_nUniqueId;

    public uint UniqueId => m_nUniqueId;

    public CardIdEventLogMessage(string sData, IReader[] arrReaders)
      : base(sData, arrReaders)
    {
      // Only invalidates when there are at least 11 tokens and token 10 is not a uint; a line with
      // 10 tokens keeps the base validity and leaves UniqueId at 0.
      if (IsValid && m_arrTokens != null && (m_arrTokens.Length >= 11 && !uint.TryParse(m_arrTokens[10], out m_nUniqueId)))
        IsValid = false;
    }

    public virtual OfflineLogEntry.AccessDecision ConvertToAccessLog(ExtensionBase oVertXExtension)
    {
      OfflineLogEntry.AccessDecision accessDecision = null;
      if (IsValid)
      {
        AccessDecision accessDecisionBase = null;
        switch (MessageTaskCode)
        {
          case TaskCode.Access:
            switch (EventCode)
            {
              case 20:
              case 21:
              case 37:
              case 40:
                accessDecisionBase = (AccessDecision) new AccessDecision.Granted(AccessPointGrantedEventSubType.Other);
                break;
              case 23:
              case 35:
                accessDecisionBase = (AccessDecision) new AccessDecision.Denied(AccessPointDeniedEventSubType.Credential);
                break;
              case 24:
                accessDecisionBase = (AccessDecision) new AccessDecision.Denied(AccessPointDeniedEventSubType.Unlock);
                break;
              case 31:
              case 32:
                accessDecisionBase = (AccessDecision) new AccessDecision.Denied(AccessPointDeniedEventSubType.Other0C);
                break;
            }
            break;
        }
        // The lookup runs for every valid message, whatever decision was chosen, so a granted
        // event still returns null when the unique id is absent from the database config.
        DatabaseConfigBase.Credential credential = oVertXExtension.ConfigManager.DatabaseConfig.GetCredential(UniqueId);
        if (credential != null)
        {
          IReader reader = GetReader() as IReader;
          if (reader != null)
          {
            // Only a count of 1 or 2 proceeds; 0 or 3 and more are traced and the method returns
            // null.
            if (credential.SynergisCredentials.Count < 1 || credential.SynergisCredentials.Count > 2)
            {
              Trace(string.Format("VertX credential has no or more than one synergis credentials. Actual count = {0}", credential.SynergisCredentials.Count));
            }
            else
            {
              ICredential credential1 = credential.SynergisCredentials[0];
              ICredential credential2 = (ICredential) null;
              // A second linked credential is attached only when there is one and the reader's
              // configuration, found by the unit's internal id, interface id and reader position,
              // says CardAndPin.
              if (credential.SynergisCredentials.Count > 1)
              {
                ushort id = oVertXExtension.ConfigManager.InternalIdConfig.Id;
                ReaderDescriptor oReader = reader as ReaderDescriptor;
                HID.VertX.DataModel.Configurations.Readers.Reader oConfigReader = oVertXExtension.ConfigManager.ReadersConfig.GetReader(id, oReader.InterfaceID, oReader.ReaderPosition);
                if (oConfigReader != null && oConfigReader.OperationMode == HID.VertX.DataModel.Configurations.Readers.Reader.AccessMethod.CardAndPin)
                  credential2 = credential.SynergisCredentials[1];
              }
              if (accessDecisionBase == null)
                accessDecisionBase = (AccessDecision) new AccessDecision.Denied(AccessPointDeniedEventSubType.Other);
              // The credential array always has two slots; the second stays null unless the
              // card-and-PIN branch filled it.
              accessDecision = new OfflineLogEntry.AccessDecision(MessageTime, accessDecisionBase, (IEnumerable<ICredential>) new ICredential[2]
              {
                      credential1,
                      credential2
              }, reader.UniqueID, null, null, new bool?(), new Guid?(), null);
            }
          }
          else
            Trace("ERROR Reader not found");
        }
        else
          Trace(string.Format("ERROR Credential with unique id [{0}] not found", UniqueId));
      }
      return accessDecision;
    }
  }
}
