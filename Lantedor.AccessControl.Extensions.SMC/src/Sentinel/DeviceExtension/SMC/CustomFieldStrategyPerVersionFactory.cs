/*
 * Picks the custom-field synchronization policy for one device extension descriptor, which it
 * reads as an SMCDescriptor. If the descriptor does not declare the DeclareSupportedCustomFields
 * capability, every custom field is synchronized. Otherwise only the fields listed in the
 * descriptor are synchronized.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
  using System.Collections.Generic;

  using Lantedor.AccessControl.Extensions.Talrorix;
  using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
  using Lantedor.AccessControl.Extensions.Talrorix.Descriptors;
  using Lantedor.AccessControl.Extensions.Talrorix.Strategies;
  using Lantedor.AccessControl.Tools;
  using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
  using Lantedor.Synergis.Common.BusinessObjects;
  using Lantedor.Synergis.Common.Enumerations;
  using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
  using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
  using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
  using Lantedor.Synergis.Routables.Events;

  using SMC.Protocol;

  internal class CustomFieldStrategyPerVersionFactory : ICustomFieldStrategyFactory
  {
    private IDatastoreProxy proxy { get; }

    private IDescriptorProvider descriptorSource { get; }

    public ICustomFieldToSynchronizePolicy Create()
    {
      var descriptor = this.descriptorSource.DeviceExtensionDescriptor as SMCDescriptor;
      // A descriptor with no field list gives an empty list here instead of null, so the
      // requested-fields strategy always receives a list.
      var customFieldToSync = descriptor?.CustomFieldsToSync ?? new List<CustomFieldDefinition>();
      // This list is created empty and is passed to the strategy unchanged.
      var typesIfNotEnabled = new List<EntityType>();

      // The capability check alone chooses the policy, and the field list is consulted only on the
      // requested-fields branch.
      if (!descriptor.IsSupported(SMCCapabilities.DeclareSupportedCustomFields))
      {
        return new SyncAllCustomFieldsPolicy(this.proxy);
      }

      return new SyncOnlyRequestedCustomFieldsStrategy(customFieldToSync, this.proxy, typesIfNotEnabled);
    }

    public CustomFieldStrategyPerVersionFactory(IDatastoreProxy proxy, IDescriptorProvider descriptorSource)
    {
      this.proxy = proxy;
      this.descriptorSource = descriptorSource;
    }
  }
}
