namespace Lantedor.AccessControl.Extensions.SMC.UI
{
    using System;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Sentinel.DeviceExtension;
    using Lantedor.Sentinel.DeviceExtension.SMC;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// A unit configuration page of the SMC driver: it reads the unit's descriptor from the unit entity when
    /// the entity is set, and writes it back on save.
    /// </summary>
    public abstract class SmcUiContainerBase : TUnitConfigUI, ISMCUiContainer
    {
        private IWorkspace m_workspace;

        public SMCDescriptor Descriptor { get; set; }

        public IBOAccessControlUnit ProxyUnit => m_oProxyUnit;

        public IWorkspace Workspace => m_workspace;

        public bool Dirty
        {
            set
            {
                if (value)
                    SetDirty();
            }
        }

        public override byte ExtensionType => 8;

        public void SetWorkspace(IWorkspace workspace)
        {
            m_workspace = workspace;
        }

        public override void SetEntity(IBOAccessControlUnit boUnit)
        {
            base.SetEntity(boUnit);
            Descriptor = boUnit == null ? null : new SMCDescriptor { XmlData = boUnit.SpecificExtensionXml };
            PopulateUi();
        }

        public override bool SaveState()
        {
            if (ProxyUnit != null && Descriptor != null)
            {
                ReadUi(Descriptor);
                ProxyUnit.SpecificExtensionXml = Descriptor.XmlData;
            }
            return base.SaveState();
        }

        public override void ResetState()
        {
            Descriptor = ProxyUnit == null ? null : new SMCDescriptor { XmlData = ProxyUnit.SpecificExtensionXml };
            PopulateUi();
            base.ResetState();
        }

        /// <summary>Shows the descriptor's values.</summary>
        protected abstract void PopulateUi();

        /// <summary>Copies what the user changed into the descriptor.</summary>
        protected abstract void ReadUi(SMCDescriptor descriptor);
    }
}
