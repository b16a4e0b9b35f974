// Stand-in for the host workspace's Lantedor.Workspace.Options.OptionsExtension (a plug-in's options, their pages and where they are kept). Options kept locally stay in memory here.
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace.Options
{
    [Serializable]
    public abstract class OptionsExtension : IWorkspaceExtension, IDisposable
    {
        [NonSerialized]
        private readonly Dictionary<PersistenceStoreType, string> m_xmlData = new Dictionary<PersistenceStoreType, string>();

        [NonSerialized]
        private readonly Dictionary<Type, IOptionsPage> m_ownedPages = new Dictionary<Type, IOptionsPage>();

        [NonSerialized]
        private IWorkspace m_workspace;

        protected IWorkspace Workspace => m_workspace;

        /// <summary>The option pages of this extension, by page type.</summary>
        protected IDictionary<Type, IOptionsPage> OwnedPages => m_ownedPages;

        public virtual bool IsLicensed => true;

        public virtual void Initialize(IWorkspace workspace)
        {
            m_workspace = workspace;
            LoadOptions();
        }

        /// <summary>The XML kept in that store, or null.</summary>
        public virtual string GetXmlData(PersistenceStoreType store)
        {
            return m_xmlData.TryGetValue(store, out var xml) ? xml : null;
        }

        public virtual void SetXmlData(PersistenceStoreType store, string xml)
        {
            m_xmlData[store] = xml;
        }

        public void Save()
        {
            SaveOptions();
        }

        protected virtual void LoadOptions()
        {
        }

        protected virtual void SaveOptions()
        {
        }

        public virtual void Dispose()
        {
            m_ownedPages.Clear();
        }
    }
}
