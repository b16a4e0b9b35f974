/*
 * Extends the card-id event with a PIN read from token 11, and converts every event into a denial.
 * The denial subtype depends on whether the unique id is in the unit database. If it is missing,
 * the subtype depends on the reader device's keypad coverage schedule at the message time and on
 * whether the PIN is valid in that database. A keypad credential built from the PIN is always
 * added as the last credential.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Interfaces;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Credentials;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using AccessDecision = Lantedor.AccessControl.Interfaces.AccessDecision;
using OfflineLogEntry = Lantedor.Sentinel.Common.Interfaces.DeviceExtension.OfflineLogEntry;
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
  public sealed class CardIdPinEventLogMessage : CardIdEventLogMessage
  {
    private string m_sPin = string.Empty;

    public string Pin => m_sPin;

    public CardIdPinEventLogMessage(string sData, IReader[] arrReaders)
      : base(sData, arrReaders)
    {
      // With fewer than 12 tokens Pin stays empty and validity is unchanged; with 12 or more, an
      // empty token 11 marks the message invalid.
      if (IsValid && m_arrTokens != null && m_arrTokens.Length >= 12)
      {
        m_sPin = m_arrTokens[11];
        IsValid = !string.IsNullOrEmpty(m_sPin);
      }
    }

    public override OfflineLogEntry.AccessDecision ConvertToAccessLog(ExtensionBase oVertXExtension)
    {
      OfflineLogEntry.AccessDecision accessDecision = null;
      if (IsValid)
      {
        if (GetReader() as IReader != null)
        {
          // Other is what remains when the credential exists but has no linked credentials, or
          // when no device matches the reader.
          AccessPointDeniedEventSubType pointDeniedEventSubType = AccessPointDeniedEventSubType.Other;
          List<ICredential> credentialList = new List<ICredential>();
          DatabaseConfigBase.Credential credential1 = oVertXExtension.ConfigManager.DatabaseConfig.GetCredential(UniqueId);
          if (credential1 != null)
          {
            // A found credential with at least one linked credential gives PinOnly and contributes
            // its first linked credential ahead of the keypad entry.
            if (credential1.SynergisCredentials.Count != 0)
            {
              pointDeniedEventSubType = AccessPointDeniedEventSubType.PinOnly;
              credentialList.Add(credential1.SynergisCredentials[0]);
            }
          }
          else
          {
            Trace("Unit database doesn't seem to contain credential with UniqueId -> " + UniqueId.ToString());
            // Finds the device entity whose UniqueId equals the reader's, within the proxy unit's
            // devices.
            IBODevice iboDevice = (oVertXExtension.ProxyUnit as IBOSupportDevices).Devices.BOEntityOfType<IBODevice>(oVertXExtension.Proxy).FirstOrDefault((x => x.UniqueId == GetReader().UniqueID));
            if (iboDevice != null)
            {
              // The schedule is checked against the message time converted to local time.
              bool outsideKeypadCoverage = !oVertXExtension.Proxy.EntityManager.GetEntity<IBOSchedule>(iboDevice.CardKeypadCoverage).IsTimeCover(MessageTime.ToLocalTime());
              // Unlock needs both conditions, being outside keypad coverage and having a PIN the
              // unit database accepts; being inside coverage, or an unknown PIN, gives
              // NotInSchedule.
              if (outsideKeypadCoverage && oVertXExtension.ConfigManager.DatabaseConfig.IsPinValid(Pin))
                pointDeniedEventSubType = AccessPointDeniedEventSubType.Unlock;
              else
                pointDeniedEventSubType = AccessPointDeniedEventSubType.NotInSchedule;
            }
          }
          // The resulting list holds one entry (keypad only) or two (card credential, then
          // keypad).
          credentialList.Add(new TKeypad(Pin));
          accessDecision = new OfflineLogEntry.AccessDecision(MessageTime, new AccessDecision.Denied(pointDeniedEventSubType), (IEnumerable<ICredential>) credentialList, GetReader().UniqueID, null, null, new bool?(), new Guid?(), null);
        }
      }
      return accessDecision;
    }
  }
}
