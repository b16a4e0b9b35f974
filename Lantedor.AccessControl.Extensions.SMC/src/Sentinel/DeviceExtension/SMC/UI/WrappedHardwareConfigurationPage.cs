/*
 * Embeds a hardware configuration page in the unit configuration UI and ties its save, reset and
 * dirty state to the host. SetEntity reads the request base, username, password and host
 * certificate key from the unit's extension XML and properties. PopulateUi then builds the page
 * once, and only when both the unit and the workspace are set, so SetWorkspace must precede
 * SetEntity unless PopulateUi is called again later. Edits raised by the page mark the host dirty;
 * SaveState writes them, and ResetState discards the page and rebuilds it from the unit.
 */
using System;
using System.Security;
using System.Windows.Media;
using Lantedor.Diagnostics;
using Microsoft.FSharp.Core;
using Lantedor.Sentinel.Common.Interfaces;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.SMCfs.ForeignUI.HardwarePage;
using Lantedor.FSharp.Extensions;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Microsoft.FSharp.Control;
using Module = Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>;

namespace Lantedor.Sentinel.DeviceExtension.SMC.UI
{
    public sealed class WrappedHardwareConfigurationPage : TUnitConfigUI, IWorkspaceUnitConfigUI
    {
        private IWorkspace m_oWorkspace;
        private string RequestBase;
        private string Username;
        private string UnitPassword;
        private string HostSslPublicKeyString;
        /// <summary>
        /// Remembers that the page has unsaved edits, so SetEntity can re-mark the host dirty after
        /// base.SetEntity. SaveState and ResetState clear it.
        /// </summary>
        private bool _isDirty = false;

        private bool IsAdmin
        {
            get
            {
                return Proxy != null && Proxy.IsAdministrator;
            }
        }

        public override ValidFlags MonitoredValidFlags => ValidFlags.None;

        private DuiPage _page;

        public WrappedHardwareConfigurationPage()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _page != null)
            {
                _page.Dispose();
                _page = null;
            }
            base.Dispose(disposing);
        }

        public override byte ExtensionType => 8;

        public override Guid ControlCategory => new Guid("{5B95D897-EA4F-4F5E-8252-FD0B709FD19A}");

        public override ImageSource Image
        {
            get
            {
                return Lantedor.Sentinel.Resources.ImageProvider.GetImageSource(Lantedor.AccessControl.Resources.Images.SmallImage.GearBig);
            }
        }

        public void SetWorkspace(IWorkspace workspace)
        {
            m_oWorkspace = workspace;
        }

        public override void EntityStatusInvalidated(bool? fLocalUpdate)
        {
            base.EntityStatusInvalidated(fLocalUpdate);
        }

        public override void RunningStateInvalidated(bool? fLocalUpdate)
        {
            base.RunningStateInvalidated(fLocalUpdate);
        }

        public override void EntityTableInvalidated(bool? fLocalUpdate)
        {
            base.EntityTableInvalidated(fLocalUpdate);
        }

        public IBOAccessControlUnit ProxyUnit { get { return m_oProxyUnit; } }
        public IWorkspace Workspace { get { return m_oWorkspace; } }

        public void SpawnFirmwareUpgradeDialog()
        {
        }

        public override bool RequiresReset => true;

        public override void SetEntity(IBOAccessControlUnit boUnit)
        {
            base.SetEntity(boUnit);
            // Raises dirty state again so that pending page edits stay flagged after the entity is
            // set.
            if (_isDirty) SetDirty();
            TakeDescriptorFromProxyUnitAndPopulateUi();
        }

        private void TakeDescriptorFromProxyUnitAndPopulateUi() {
            var descriptor = new SMCDescriptor { XmlData = ProxyUnit.SpecificExtensionXml };

            RequestBase = descriptor.RequestBase;
            Username = ProxyUnit.Username;
            HostSslPublicKeyString = descriptor.Certificate?.GetPublicKeyString();
            // A missing password becomes an empty string. A missing certificate leaves the key
            // null, which Option.maybeNull later turns into an absent option.
            UnitPassword = ProxyUnit.Password?.ToUnsecureString() ?? "";

            PopulateUi();
        }

        public void PopulateUi()
        {
            // The page is built only once; later calls return early until ResetState disposes it
            // and clears the field.
            if (_page != null) return;

            if (ProxyUnit != null && Workspace != null)
            {
                // new Uri throws if RequestBase is null or not a valid URI, so the unit's
                // extension XML must carry a request base by this point.
                var m = new SmcCredentials(new Uri(RequestBase), Username, UnitPassword, Option.maybeNull(HostSslPublicKeyString));
                _page = new DuiPage("/DUI/Pages/Hardware", m, Workspace);
                // Every value from the page's Dirty stream sets the flag and notifies the host;
                // the value itself is ignored.
                ObservableModule.Add(Module.FromConverter(dirty => {
                    _isDirty = true;
                    SetDirty();
                    return null;
                }), _page.Dirty);
                Content = _page.UIElement;
            }
        }

        public override bool SaveState()
        {
            if (_page != null)
            {
                _page.SaveAll();
            }
            _isDirty = false;
            return base.SaveState();
        }

        /// <summary>
        /// Unsaved edits are dropped along with the disposed page, and a fresh page is built from
        /// the unit's stored values.
        /// </summary>
        public override void ResetState()
        {
            if (_page != null)
            {
                _page.Dispose();
                _page = null;
                Content = null;
                _isDirty = false;
            }

            TakeDescriptorFromProxyUnitAndPopulateUi();
        }

        public override string Text
        {
            get
            {
                return TLanguage.GetString(5919);
            }
        }
    }
}
