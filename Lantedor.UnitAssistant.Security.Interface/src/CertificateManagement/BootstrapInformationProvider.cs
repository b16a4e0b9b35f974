/*
 * Reads certificate-authority bootstrap information from a custom entity of the bootstrap type and
 * republishes it when such an entity changes. GetBootstrapInformationAsync queries the entity
 * manager for entities of that custom type and loads the first hit. It turns the entity's XmlInfo
 * into a BootstrapInformation by decrypting it with AesEncryptor.Default and parsing the result as
 * JSON. The constructor hooks EntityInvalidated on the proxy's entity manager, and
 * OnEntityInvalidated runs the same extraction to raise BootstrapInformationChanged; Dispose
 * unhooks it. Every failure to find or read the entity surfaces as a
 * CertificateManagementException with the Unexpected code.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Lantedor.Security.Cryptography;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Routables.Events;
using Lantedor.UnitAssistant.Security.Interface.CertificateManagement.Model;

using Newtonsoft.Json;

#nullable enable

namespace Lantedor.UnitAssistant.Security.Interface.CertificateManagement
{
    public sealed class BootstrapInformationProvider : IBootstrapInformationProvider
    {
        public BootstrapInformationProvider(IDatastoreProxy proxy)
        {
            m_proxy = proxy;
            // The subscription is skipped when the proxy or its entity manager is null, but the
            // proxy is stored either way.
            if (m_proxy?.EntityManager != null)
            {
                m_proxy.EntityManager.EntityInvalidated += OnEntityInvalidated;
            }
        }

        public event EventHandler<BootstrapInformation>? BootstrapInformationChanged;

        public void Dispose()
        {
            // Uses the same null check as the constructor, so it does nothing when no handler was
            // attached.
            if (m_proxy?.EntityManager != null)
            {
                m_proxy.EntityManager.EntityInvalidated -= OnEntityInvalidated;
            }
        }

        /// <summary>
        /// Nothing is cached: each call runs a fresh entity query, then decrypts and parses.
        /// </summary>
        public async Task<BootstrapInformation> GetBootstrapInformationAsync()
        {
            IBOCustomEntity boCustomEntity = await GetCustomEntityAsync();

            return ExtractBootstrapInformation(boCustomEntity);
        }

        private async Task<IBOCustomEntity> GetCustomEntityAsync()
        {
            var query = new CustomEntityPageQuery();
            query.CustomTypes.Add(CustomEntityBootstrapInformation.CustomEntityType);

            var result = await m_proxy.EntityManager.EntityQueryAsync(query);

            // A failed query and an empty result both end at the "does not exist" exception below;
            // when there are several matches, only the first result is used.
            if (result.Successful && result.ResultCount > 0)
            {
                // Loaded with ValidFlags.User only, whereas the invalidation handler asks for
                // Mandated | User.
                var entity = m_proxy.EntityManager.GetEntity<IBOCustomEntity>(result.Results.First(), EntityType.CustomEntity, ValidFlags.User);
                return entity
                    ?? throw new CertificateManagementException("Could not retrieve CustomEntityBootstrapInformation.", CertificateManagementErrorCode.Unexpected);
            }

            throw new CertificateManagementException("CustomEntityBootstrapInformation does not exist.", CertificateManagementErrorCode.Unexpected);
        }


        /// <summary>
        /// XmlInfo holds ciphertext rather than XML: it is decrypted, then deserialized as JSON. A
        /// null entity or a null or empty XmlInfo throws instead.
        /// </summary>
        private BootstrapInformation ExtractBootstrapInformation(IBOCustomEntity? boCustomEntity)
        {
            if (!string.IsNullOrEmpty(boCustomEntity?.XmlInfo))
            {
                return JsonConvert.DeserializeObject<BootstrapInformation>(AesEncryptor.Default.Decrypt(boCustomEntity.XmlInfo))!;
            }

            throw new CertificateManagementException("CustomEntityBootstrapInformation does not contain BootstrapInformation.", CertificateManagementErrorCode.Unexpected);
        }

        private void OnEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            // With no subscriber, no entity lookups are done at all.
            if (BootstrapInformationChanged is not null)
            {
                // Only custom-entity updates are considered, and each one is loaded to compare its
                // custom type with the bootstrap type.
                foreach (EventUpdateData updateData in e.Updates.Where(u => u.EntityType == EntityType.CustomEntity))
                {
                    var boCustomEntity = m_proxy.EntityManager.GetEntity<IBOCustomEntity>(updateData.EntityGuid, EntityType.CustomEntity, ValidFlags.Mandated | ValidFlags.User);
                    if (boCustomEntity?.CustomEntityType is not null &&
                        boCustomEntity.CustomEntityType == CustomEntityBootstrapInformation.CustomEntityType)
                    {
                        try
                        {
                            // The handler returns after the first matching entity, so later
                            // matching updates in the same batch are not processed. If extraction
                            // throws a CertificateManagementException, it returns silently and no
                            // event is raised.
                            var bootstrapInformation = ExtractBootstrapInformation(boCustomEntity);
                            BootstrapInformationChanged?.Invoke(this, bootstrapInformation);
                            return;
                        }
                        catch (CertificateManagementException)
                        {
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used both for queries and by the invalidation handler; it may be null, in which case no
        /// handler is attached.
        /// </summary>
        private readonly IDatastoreProxy m_proxy;
    }
}
