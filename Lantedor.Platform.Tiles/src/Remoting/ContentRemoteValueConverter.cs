/*
 * Turns content into UTF-8 bytes for remoting and back, using the serialization service fetched
 * from the workspace. Initialize must be called first, since Convert and ConvertBack both use that
 * service and ConvertBack also hands the workspace to each rebuilt content. Null input gives null
 * output in both directions.
 */
using System.Text;

using Lantedor.Synergis.Common.Interfaces.Remoting;
using Lantedor.Synergis.Tiles.Contents;
using Lantedor.Synergis.Windows.Data.Remoting;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.Contents;


namespace Lantedor.Synergis.Tiles.Remoting
{
    /// <summary>
    ///     A content value converter for use with remoting
    /// </summary>
    public sealed class ContentRemoteValueConverter : IRemoteValueConverter
    {
        #region Fields

        private IWorkspace m_workspace;
        private ISerializationService m_serializationService;

        #endregion

        #region IRemoteValueConverter implementation
        /// <inheritdoc/>
        public void Initialize(IWorkspace workspace)
        {
            m_workspace = workspace;
            m_serializationService = ((Workspace.IWorkspace)m_workspace).Services.Get<ISerializationService>();
        }


        /// <inheritdoc/>
        public byte[] Convert(object value)
        {
            byte[] data = null;
            if (value != null)
            {
                // Content that reports itself as not remotable is replaced by a
                // NotRemotableContent instance, so the receiving side gets that marker instead of
                // the real data.
                if (value is IRemotable && !((IRemotable)value).IsRemotable)
                {
                    value = new NotRemotableContent();
                }

                string content = m_serializationService.Serialize(value);

                data = Encoding.UTF8.GetBytes(content);
            }
            return data;
        }


        /// <inheritdoc/>
        public object ConvertBack(byte[] data)
        {
            IContent value = null;
            if (data != null)
            {
                string content = Encoding.UTF8.GetString(data);
                // Anything that does not deserialize to an IContent yields null.
                value = m_serializationService.Deserialize(content) as IContent;

                if (value != null)
                {
                    // Rebuilt content is bound to the local workspace before it is returned.
                    value.Initialize((Workspace.IWorkspace)m_workspace);
                }
            }
            return value;
        }
        #endregion
    }
}
