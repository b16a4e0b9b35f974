using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelroTo.Business.Model;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;

namespace TelroTo.Business.Managers
{
    /// <summary>
    /// An entity manager whose entities live in one versioned XML file, <see cref="FileName"/> in the
    /// given folder. The file holds the list model <typeparamref name="TList"/>; the mapping profiles
    /// convert it to and from the entities. A missing file loads as no entities.
    /// </summary>
    public abstract class XmlEntityManager<TId, TEntity, TList> : EntityManager<TId, TEntity>
        where TEntity : class, IIdentifiable<TId, TEntity>
        where TList : class
    {
        private readonly object _fileLock = new object();

        protected IVersionedXmlSerializer SerializationManager { get; }
        protected string FolderPath { get; }
        protected abstract string FileName { get; }
        protected string FilePath => Path.Combine(FolderPath, FileName);

        protected XmlEntityManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper,
            IVersionedXmlSerializer serializationManager, string folderPath)
            : base(logHelperFactory, mappingHelper)
        {
            SerializationManager = serializationManager ?? throw new ArgumentNullException(nameof(serializationManager));
            FolderPath = folderPath ?? throw new ArgumentNullException(nameof(folderPath));
        }

        protected override IEnumerable<TEntity> LoadEntities()
        {
            lock (_fileLock)
            {
                if (!File.Exists(FilePath))
                    return Enumerable.Empty<TEntity>();

                var list = SerializationManager.Deserialize<TList>(FilePath);
                return list == null
                    ? Enumerable.Empty<TEntity>()
                    : (Mapper.Map<TList, IEnumerable<TEntity>>(list) ?? Enumerable.Empty<TEntity>()).ToList();
            }
        }

        protected override void SaveEntities()
        {
            var list = Mapper.Map<IEnumerable<TEntity>, TList>(Entities.ToList());
            lock (_fileLock)
            {
                Directory.CreateDirectory(FolderPath);
                SerializationManager.Serialize(list, FilePath);
            }
        }
    }
}
