// The base of the VertX drivers' configuration managers: holds the configuration files of one unit and
// what generating them needs (the unit's API, its driver, the datastore and the data model).
using System;
using System.Collections.Generic;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public abstract partial class ConfigurationManagerBase
    {
        protected ConfigurationManagerBase(IVertXCardBuilder cardBuilder, VertXApiBase vertXManager, ExtensionBase extension,
            IDatastoreProxy proxy, IAccessControlDataModel dataModel)
        {
            CardBuilder = cardBuilder;
            VertXManager = vertXManager;
            Extension = extension;
            Proxy = proxy;
            DataModel = dataModel;
        }

        public IVertXCardBuilder CardBuilder { get; }
        public VertXApiBase VertXManager { get; }
        public ExtensionBase Extension { get; }
        public IDatastoreProxy Proxy { get; }
        public IAccessControlDataModel DataModel { get; }

        public abstract ExpansionType GetExpansionType();

        /// <summary>Reconciles the interface boards the unit reports with its configuration; units that need none keep this.</summary>
        public virtual void DiscoverHidInterfaces(HashSet<GatewayTask> tasksToBeRestarted)
        {
        }

        public abstract void OnTrace(string sMessage);

        /// <summary>Called before a synchronisation talks to the unit.</summary>
        public virtual void OnSyncStart()
        {
        }

        /// <summary>Called once a synchronisation is over.</summary>
        public virtual void OnSyncStop()
        {
        }
    }
}
