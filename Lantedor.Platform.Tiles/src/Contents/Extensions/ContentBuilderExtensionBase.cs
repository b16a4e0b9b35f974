/*
 * Base class for extensions that turn an arbitrary input object into a tile content group.
 * Initialize(workspace) stores the workspace, fetches the tile content builder service at once or
 * when the workspace raises Initialized, then takes the workspace's datastore proxy and calls the
 * parameterless Initialize hook for subclasses. Build(object) dispatches on the input's runtime
 * type; Guid, entity, row and key/value inputs are reduced to a FieldsCollection and end in
 * Build(FieldsCollection), which subclasses override, while entities without a mapped field go to
 * BuildSpecialized. Every build hook returns null by default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Workspace;

namespace Lantedor.Synergis.Tiles.Contents.Extensions;

public abstract class ContentBuilderExtensionBase : IContentBuilderExtension, IWorkspaceExtension
{
  /// <summary>
  /// Stays null until OnWorkspaceInitialized runs; while null, BuildSourceEntityContent returns
  /// null.
  /// </summary>
  private ITileContentBuilderService m_contentBuilderService;

  public abstract int Priority { get; }

  public virtual ContentTypes ContentTypes => ContentTypes.Tile;

  protected IDatastoreProxy Proxy { get; private set; }

  protected ITileContentBuilderService Service => this.m_contentBuilderService;

  public Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

  public virtual Type GetObjectType(string objectTypeName) => null;

  public void Initialize(Lantedor.Workspace.IWorkspace workspace)
  {
    if (workspace == null)
      throw new ArgumentNullException();
    // The argument is cast to the other IWorkspace interface, so a workspace that does not
    // implement it throws InvalidCastException here.
    this.Workspace = (Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace) workspace;
    // If the workspace is not ready yet, the service lookup waits for its Initialized event;
    // otherwise it runs now with null event args.
    if (!((Lantedor.Workspace.IWorkspace) this.Workspace).IsInitialized)
      this.Workspace.Initialized += new EventHandler<InitializedEventArgs>(this.OnWorkspaceInitialized);
    else
      this.OnWorkspaceInitialized(this, null);
    // The proxy is taken whether or not the workspace is initialized yet, so Proxy is set before
    // the subclass Initialize hook runs.
    this.Initialize(this.Workspace.Proxy);
  }

  public void Initialize(IDatastoreProxy proxy)
  {
    this.Proxy = proxy;
    this.Initialize();
  }

  /// <summary>
  /// The first matching check wins. Dictionaries and other enumerables both go to
  /// Build(IEnumerable); null or any unmatched type returns null.
  /// </summary>
  public virtual ITileContentGroup Build(object input)
  {
    FieldsCollection fields = input as FieldsCollection;
    if (fields != null)
      return this.Build(fields);
    if (input is Guid)
    {
      Guid entity = (Guid) input;
      return this.Build(entity);
    }
    IBOEntity boEntity = input as IBOEntity;
    if (boEntity != null)
      return this.Build(boEntity);
    if (input is DataRowView)
      return this.Build((DataRowView) input);
    if (input is DataRow)
      return this.Build((DataRow) input);
    if (input is IDictionary<string, object>)
      return this.Build((IEnumerable) input);
    if (input is IEnumerable)
      return this.Build((IEnumerable) input);
    return null;
  }

  protected virtual void Initialize()
  {
  }

  protected virtual ITileContentGroup Build(Guid entity)
  {
    // Needs Proxy to be set by Initialize; a Guid the entity manager does not resolve yields null
    // instead of an exception.
    IBOEntity boEntity = this.Proxy.EntityManager.GetEntity<IBOEntity>(entity);
    return boEntity != null ? this.Build(boEntity) : null;
  }

  protected virtual ITileContentGroup Build(IBOEntity entity)
  {
    if (entity == null)
      throw new ArgumentNullException(nameof (entity));
    // The entity type maps to a field name; for example, a mapped type becomes a one-entry
    // collection {fieldName: entityGuid}, and a type with no field falls back to BuildSpecialized.
    string fieldFromEntityType = Lantedor.Synergis.Windows.Data.Fields.Field.GetFieldFromEntityType(entity.Type);
    Guid entityGuid = entity.EntityGuid;
    if (string.IsNullOrEmpty(fieldFromEntityType))
      return this.BuildSpecialized(entity);
    FieldsCollection data = new FieldsCollection(1);
    data.Add(fieldFromEntityType, entityGuid);
    return this.Build(data);
  }

  protected virtual ITileContentGroup Build(DataRow row)
  {
    if (row == null)
      throw new ArgumentNullException(nameof (row));
    FieldsCollection data = new FieldsCollection(row);
    return this.Build(data);
  }

  protected virtual ITileContentGroup Build(DataRowView row)
  {
    if (row == null)
      throw new ArgumentNullException(nameof (row));
    return this.Build(row.Row);
  }

  /// <summary>
  /// Helper for subclasses to build from a single named value.
  /// </summary>
  protected virtual ITileContentGroup Build(string key, object value)
  {
    FieldsCollection data = new FieldsCollection(1);
    data.Add(key, value);
    return this.Build(data);
  }

  protected virtual ITileContentGroup Build(FieldsCollection data) => null;

  protected virtual ITileContentGroup Build(IEnumerable data) => null;

  protected IEntityContentGroup BuildSourceEntityContent(FieldsCollection fields) => this.BuildSourceEntityContent(fields, "SourceEntityGuid");

  /// <summary>
  /// Returns null when the service is not yet available or the field holds no Guid. An access point
  /// is replaced by the Guid from GetParentAPG before building, and a result that is not an
  /// IEntityContentGroup also gives null.
  /// </summary>
  protected IEntityContentGroup BuildSourceEntityContent(FieldsCollection fields, string sourceField)
  {
    Guid sourceEntityGuid = fields.GetValueOrDefault<Guid>(sourceField);
    if (this.m_contentBuilderService != null && sourceEntityGuid != Guid.Empty)
    {
      IBOEntity entity = this.Proxy.EntityManager.GetEntity<IBOEntity>(sourceEntityGuid);
      if (entity is IBOAccessPoint boAccessPoint)
        sourceEntityGuid = boAccessPoint.GetParentAPG();
      return this.m_contentBuilderService.Build(sourceEntityGuid, ContentTypes.Entity) as IEntityContentGroup;
    }
    return null;
  }

  protected virtual ITileContentGroup BuildSpecialized(IBOEntity boEntity) => null;

  /// <summary>
  /// By default there are no sub-contents: an empty list and a null current item.
  /// </summary>
  public virtual IList<ITileContent> BuildSubContents(
    Guid source,
    ITileContentGroup parent,
    FieldsCollection fields,
    out ITileContent current)
  {
    current = null;
    return new List<ITileContent>();
  }

  public virtual void FillPrefetchQuery(IEntityQuery query, Guid entity, int queryId)
  {
  }

  /// <summary>
  /// True only when the field exists and holds a boxed non-empty Guid; a string containing a Guid
  /// gives false.
  /// </summary>
  protected static bool IsValidGuidField(FieldsCollection data, string field)
  {
    if (data == null || string.IsNullOrEmpty(field) || !data.Contains(field))
      return false;
    object fieldValue = data[field];
    return fieldValue is Guid && (Guid) fieldValue != Guid.Empty;
  }

  /// <summary>
  /// Runs from Initialize or from the workspace's Initialized event.
  /// </summary>
  protected virtual void OnWorkspaceInitialized(object sender, InitializedEventArgs e) => this.m_contentBuilderService = this.Workspace.Services.Get<ITileContentBuilderService>();
}
