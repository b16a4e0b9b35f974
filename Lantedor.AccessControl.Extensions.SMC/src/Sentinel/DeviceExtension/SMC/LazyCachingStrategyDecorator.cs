/*
 * Builds one custom-field policy that merges the custom fields requested by every access-control
 * unit with extra fields named in a local XML file. The facade connects the caching factory to the
 * union snapshot factory. The caching factory keeps a single RefreshingPolicy whose inner snapshot
 * is rebuilt on every Create call and whenever a credential format's custom fields are
 * invalidated. Each rebuild reruns the snapshot constructor, which re-reads every unit's
 * descriptor through the per-version factory and re-reads the XML file.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Xml.Linq;

  using Lantedor.AccessControl.Common.Tools;
  using Lantedor.AccessControl.Extensions.Talrorix;
  using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
  using Lantedor.AccessControl.Tools;
  using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
  using Lantedor.Synergis.Common.BusinessObjects;
  using Lantedor.Synergis.Common.Enumerations;
  using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
  using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
  using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
  using Lantedor.Synergis.Routables.Events;

  using SMC.Protocol;

  /// <summary>
  /// Callers supply only the proxy and the configuration provider, and the facade adds the union
  /// snapshot factory as the inner factory.
  /// </summary>
  internal class LazyCachingCustomFieldToSynchronizeStrategyFactoryFacade : LazyCachingCustomFieldToSynchronizeStrategyFactory
  {
    public LazyCachingCustomFieldToSynchronizeStrategyFactoryFacade(IDatastoreProxy proxy, ITalrorixConfigurationProvider talrorixConfigurationProvider)
      : base(proxy, new UnionOfAllUnitCustomFieldsSnapshot.Factory(proxy, talrorixConfigurationProvider))
    {
    }
  }

  /// <summary>
  /// Hands out the same RefreshingPolicy instance for its whole lifetime, and Dispose removes that
  /// instance's event subscription.
  /// </summary>
  internal class LazyCachingCustomFieldToSynchronizeStrategyFactory : ICustomFieldStrategyFactory, IDisposable
  {
    /// <summary>
    /// Every member forwards to the current snapshot, so readers see whichever snapshot the last
    /// refresh assigned.
    /// </summary>
    public class RefreshingPolicy : ICustomFieldToSynchronizePolicy, IDisposable
    {
      private ICustomFieldToSynchronizePolicy m_snapshot;
      public readonly Action refresh;
      private readonly IDatastoreProxy m_proxy;

      public RefreshingPolicy(IDatastoreProxy proxy, ICustomFieldStrategyFactory nextFactory)
      {
        this.m_proxy = proxy;

        // The lambda captures nextFactory, so each refresh asks that factory for a completely new
        // snapshot.
        this.refresh = () => this.m_snapshot = nextFactory.Create();
        // Refreshing once in the constructor means m_snapshot is set before any member can read
        // it.
        this.refresh();

        // The subscription keeps this object attached to the proxy's event until Dispose runs.
        this.m_proxy.EntityManager.EntityInvalidated += this.EntityManager_EntityInvalidated;
      }

      private void EntityManager_EntityInvalidated(object sender, EntityInvalidatedEventArgs ev)
      {
        // Only updates that are for a CredentialFormat and carry all bits of FLAG_CUSTOM_FIELDS
        // trigger a rebuild. Other invalidations leave the snapshot unchanged.
        if (ev.Updates.Any(e => e.EntityType == EntityType.CredentialFormat && e.ValidFlag.HasFlag(ValidFlags.FLAG_CUSTOM_FIELDS)))
        {
          this.refresh();
        }
      }

      public bool IgnoreCardholderAndCredentialCustomFields => this.m_snapshot.IgnoreCardholderAndCredentialCustomFields;

      public IEnumerable<EntityType> EntityTypesWithCustomFieldsToSync => this.m_snapshot.EntityTypesWithCustomFieldsToSync;

      public IEnumerable<ICustomField> GetCustomFieldsOfInterest(EntityType ty) => this.m_snapshot
        .GetCustomFieldsOfInterest(ty);

      /// <summary>
      /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
      /// </summary>
      public void Dispose()
      {
        this.m_proxy.EntityManager.EntityInvalidated -= this.EntityManager_EntityInvalidated;
      }
    }

    private readonly RefreshingPolicy m_instance;

    public LazyCachingCustomFieldToSynchronizeStrategyFactory(IDatastoreProxy proxy, ICustomFieldStrategyFactory nextFactory)
    {
      this.m_instance = new RefreshingPolicy(proxy, nextFactory);
    }

    public ICustomFieldToSynchronizePolicy Create()
    {
      // Create rebuilds eagerly, so every call pays for a full union rebuild before returning the
      // shared instance.
      this.m_instance.refresh();
      return this.m_instance;
    }

    public void Dispose()
    {
      this.m_instance.Dispose();
    }
  }

  internal class CustomFieldKey
  {
    public string FieldName { get; set; }

    public EntityType EntityType { get; set; }

    public CustomFieldKey(string FieldName, EntityType EntityType)
    {
      this.FieldName = FieldName;
      this.EntityType = EntityType;
    }

    /// <summary>
    /// The entity type is the local name of the first element nested under EntityType, parsed by
    /// enum name. For example, &lt;EntityType&gt;&lt;Cardholder/&gt;&lt;/EntityType&gt; yields
    /// EntityType.Cardholder. A missing element or an unknown name throws.
    /// </summary>
    public static CustomFieldKey OfXElement(XElement e) => new CustomFieldKey(
      e.Element("FieldName").Value,
      (EntityType)Enum.Parse(typeof(EntityType), e.Element("EntityType").Descendants().First().Name.LocalName));
  }

  /// <summary>
  /// All state is computed in the constructor and is not changed afterwards, so a new instance is
  /// needed to see new data.
  /// </summary>
  internal class UnionOfAllUnitCustomFieldsSnapshot : ICustomFieldToSynchronizePolicy
  {
    /// <summary>
    /// Wraps a fixed descriptor so the per-version factory can be run once for each unit.
    /// </summary>
    private class StaticDescriptorProvider : IDescriptorProvider
    {
      private readonly IDeviceExtensionDescriptor m_descriptor;

      public IDeviceExtensionDescriptor DeviceExtensionDescriptor => this.m_descriptor;

      public StaticDescriptorProvider(IDeviceExtensionDescriptor descriptor)
      {
        this.m_descriptor = descriptor;
      }
    }

    private readonly IEnumerable<EntityType> m_entityTypes;

    private readonly Dictionary<EntityType, List<ICustomField>> m_customFields;

    private readonly bool m_ignoreCardholderAndCredentialCustomFields;

    public bool IgnoreCardholderAndCredentialCustomFields => this.m_ignoreCardholderAndCredentialCustomFields;

    private UnionOfAllUnitCustomFieldsSnapshot(
      IDatastoreProxy proxy,
      bool IgnoreCardholderAndCredentialCustomFields)
    {
      this.m_ignoreCardholderAndCredentialCustomFields = IgnoreCardholderAndCredentialCustomFields;
      var backwardsCompatCustomFieldRequests = GetBackwardsCompatCustomFieldRequests();

      // Each unit whose extension type is ACCESS_CONTROL contributes one policy, built from its
      // SpecificExtensionXml. ToList evaluates the whole chain once, here.
      var talrorixConfigurations = proxy.EntityManager.GetEntityList(EntityType.Unit)
        .BOEntityOfType<IBOAccessControlUnit>(proxy)
        .Where(e => e.ExtensionType == (Int32)PluginExtensionType.ACCESS_CONTROL)
        .Select(x => x.SpecificExtensionXml)
        .Select(
          x => new SMCDescriptor
                 {
                   XmlData = x
                 })
        .Select(
          descriptor =>
            new CustomFieldStrategyPerVersionFactory(proxy, new StaticDescriptorProvider(descriptor)).Create())
        .ToList();

      // Takes the distinct union of entity types across all units. For example, unit A
      // {Cardholder} and unit B {Cardholder, Credential} give {Cardholder, Credential}.
      this.m_entityTypes = talrorixConfigurations.SelectMany(p => p.EntityTypesWithCustomFieldsToSync).Distinct()
        .ToList();
      if (this.m_ignoreCardholderAndCredentialCustomFields)
      {
        // Where is deferred, so this filter is reapplied each time m_entityTypes is enumerated,
        // including by the loop below and by the public property.
        this.m_entityTypes = this.m_entityTypes.Where(x => x != EntityType.Cardholder && x != EntityType.Credential);
      }

      this.m_customFields = new Dictionary<EntityType, List<ICustomField>>();
      foreach (var et in this.m_entityTypes)
      {
        // Merges all units' fields for each type, and Distinct uses the field objects' own
        // equality.
        this.m_customFields[et] =
          talrorixConfigurations.SelectMany(policy => policy.GetCustomFieldsOfInterest(et)).Distinct().ToList();
      }

      // Each file entry is matched to an existing field by name, ignoring case. Matches are added
      // even for entity types not listed in m_entityTypes. Any exception ends the remaining
      // entries and keeps those already added.
      try
      {
        foreach (var bwf in backwardsCompatCustomFieldRequests)
        {
          var r = CustomFieldHelper.FindCustomFields(proxy, bwf.EntityType).FirstOrDefault(
            cf => cf.FieldName.ToLowerInvariant() == bwf.FieldName.ToLowerInvariant());
          if (r != null)
          {
            if (!this.m_customFields.ContainsKey(bwf.EntityType))
            {
              this.m_customFields[bwf.EntityType] = new List<ICustomField>();
            }

            this.m_customFields[bwf.EntityType].Add(r);
          }
        }
      }
      catch { }
    }

    /// <summary>
    /// Reads CustomFieldKey elements under a Keys root from CommonApplicationData\Lantedor
    /// Inc\SmcWork\Features\CustomFields.xml. Any failure, such as a missing file or bad XML,
    /// yields an empty list.
    /// </summary>
    private static List<CustomFieldKey> GetBackwardsCompatCustomFieldRequests()
    {
      List<CustomFieldKey> backwardsCompatCustomFieldRequests;

      string customFieldGuidsFile = Path.Combine(
        Path.Combine(
          Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lantedor Inc"),
          "SmcWork"),
        "Features",
        @"CustomFields.xml");

      try
      {
        using (var f = new FileStream(customFieldGuidsFile, FileMode.Open))
        {
          backwardsCompatCustomFieldRequests = XDocument.Load(f).Element("Keys").Elements("CustomFieldKey")
            .Select(x => CustomFieldKey.OfXElement(x)).ToList();
        }
      }
      catch
      {
        backwardsCompatCustomFieldRequests = new List<CustomFieldKey>();
      }

      return backwardsCompatCustomFieldRequests;
    }

    public IEnumerable<EntityType> EntityTypesWithCustomFieldsToSync => this.m_entityTypes;

    public IEnumerable<ICustomField> GetCustomFieldsOfInterest(EntityType ty)
    {
      // An entity type with no entry gets a new empty list, never null.
      if (!this.m_customFields.TryGetValue(ty, out var r))
      {
        r = new List<ICustomField>();
      }

      return r;
    }

    /// <summary>
    /// The ignore flag is read from the current configuration on every Create, so a configuration
    /// change takes effect at the next rebuild.
    /// </summary>
    public class Factory : ICustomFieldStrategyFactory
    {
      private readonly ITalrorixConfigurationProvider m_talrorixConfigurationProvider;

      private readonly IDatastoreProxy m_proxy;

      public Factory(IDatastoreProxy proxy, ITalrorixConfigurationProvider talrorixConfigurationProvider)
      {
        this.m_talrorixConfigurationProvider = talrorixConfigurationProvider;
        this.m_proxy = proxy;
      }

      public ICustomFieldToSynchronizePolicy Create()
      {
        return new UnionOfAllUnitCustomFieldsSnapshot(
          this.m_proxy,
          this.m_talrorixConfigurationProvider.Current.IgnoreCardholderAndCredentialCustomFields);
      }
    }
  }
}
