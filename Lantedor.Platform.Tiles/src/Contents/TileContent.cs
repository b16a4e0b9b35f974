/*
 * Base tile content that adds a dwell time, a cycling flag, sequence data and a per-instance set
 * of command handlers to Content. Initialize fills the dwell time from the "General" options if it
 * is still zero, then calls AddCommandHandlers, where subclasses register handlers through
 * AddCommandHandler; EvaluateCommand and ExecuteCommand forward to those handlers. Every
 * dependency property change is reported as a modification to all remoting scopes. Serialization
 * goes through a surrogate data object filled by FillSerializationData and read back by
 * ApplySerializationData.
 */
using Lantedor.Platform.Common.Core;
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config.Define;
using Define = Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Commands;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Remoting;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.Commands;
using Lantedor.Workspace;
using Lantedor.Workspace.Commands;
using Lantedor.Workspace.Options;
using Lantedor.Synergis.Common.Interfaces.Fields;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Synergis.Tiles.Contents;

[SerializationServiceSurrogate(typeof (TileContent.TileContentSerializationData))]
public class TileContent : Content, ITileContent, IContent, System.ICloneable, IRemotable, ICommandThunk
{
  /// <summary>
  /// Filled through AddCommandHandler and emptied on Dispose.
  /// </summary>
  private readonly CommandHandlerCollection m_commandHandlerCollection = new CommandHandlerCollection();
  private TimeSpan m_dwellTime;

  public TimeSpan DwellTime
  {
    get => this.m_dwellTime;
    set => this.m_dwellTime = value;
  }

  public bool IsIgnoredWhenCycling { get; set; }

  /// <summary>
  /// Without a proxy, ExtractGenericTitle only clears the titles.
  /// </summary>
  public bool IsConnected => this.Proxy != null;

  /// <summary>
  /// Checked on the runtime type, so each derived class must carry the Serializable attribute
  /// itself to count as serializable.
  /// </summary>
  public override bool IsSerializable => this.GetType().IsSerializable;

  public object SequenceData { get; set; }

  protected internal TileContent()
  {
  }

  protected TileContent(FieldsCollection data)
    : base(data)
  {
  }

  protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
  {
    base.OnPropertyChanged(e);
    // After base handling, each change raises Modified with RemotingScope.All.
    this.OnModified(this, new ModifiedEventArgs(this, e, Lantedor.Synergis.Common.Interfaces.Remoting.RemotingScope.All));
  }

  /// <summary>
  /// Copies the surrogate's data into this instance and returns it.
  /// </summary>
  public override object DeserializeSurrogate(IWorkspace workspace, object obj)
  {
    this.ApplySerializationData(obj as TileContent.TileContentSerializationData);
    return this;
  }

  public virtual void EvaluateCommand(IWorkspaceCommand command, EvaluateCommandEventArgs args) => this.m_commandHandlerCollection.EvaluateCommand(command, args);

  public virtual void ExecuteCommand(IWorkspaceCommand command, ExecuteCommandEventArgs args) => this.m_commandHandlerCollection.ExecuteCommand(command, args);

  public override object SerializeSurrogate()
  {
    TileContent.TileContentSerializationData serializationData = new TileContent.TileContentSerializationData();
    this.FillSerializationData(serializationData);
    return serializationData;
  }

  public virtual void SetupSequencing()
  {
  }

  public virtual void UpdateParentGroup(ITileContentGroup group)
  {
  }

  public override string ToString() => this.GetType().Name;

  /// <summary>
  /// Pairs one command id with its evaluate and execute delegates.
  /// </summary>
  protected void AddCommandHandler(
    Guid commandId,
    Action<IWorkspaceCommand, EvaluateCommandEventArgs> evaluateCommand,
    Action<IWorkspaceCommand, ExecuteCommandEventArgs> executeCommand)
  {
    this.m_commandHandlerCollection.Add(new Lantedor.Synergis.Windows.Data.Commands.CommandHandler(commandId, evaluateCommand, executeCommand));
  }

  protected virtual void AddCommandHandlers()
  {
  }

  /// <summary>
  /// Beyond what the base copies, only DwellTime and SequenceData are copied, and only when the
  /// clone is a TileContent.
  /// </summary>
  protected override void CloneCore(IContent clone)
  {
    base.CloneCore(clone);
    if (!(clone is TileContent tileContent))
      return;
    tileContent.DwellTime = this.DwellTime;
    tileContent.SequenceData = this.SequenceData;
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing)
      this.m_commandHandlerCollection.Clear();
    base.Dispose(disposing);
  }

  /// <summary>
  /// The entity argument names a field whose value is a Guid. The titles are cleared first, so a
  /// missing Guid, proxy or entity leaves them empty instead of showing an older name.
  /// </summary>
  protected void ExtractGenericTitle(string entity)
  {
    this.Title = string.Empty;
    this.FullPathTitle = string.Empty;
    Guid entityGuid = this.GetValueOrDefault<Guid>(entity);
    if (entityGuid == Guid.Empty || this.Proxy == null)
      return;
    IBOEntity boEntity = this.Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
    if (boEntity == null)
      return;
    string name = boEntity.Name;
    this.Title = name;
    this.FullPathTitle = name;
    this.LogicalId = boEntity.LogicalID;
    // Only hierarchical entity types go on to the full-path option.
    if (!Define.GlobalTypes.HierarchichalEntityTypes.Contains(boEntity.Type))
      return;
    IOptionsExtension optionsExtension = this.Workspace.Options["Visuals"];
    // The option value is unboxed to bool, so a non-bool value throws.
    bool displayFullEntityName = optionsExtension != null && (bool) optionsExtension[("DisplayFullEntityName")];
    // The task is not awaited: the method returns while FullPathTitle still holds the plain name,
    // and the full path replaces it once the lookup completes.
    if (displayFullEntityName)
#pragma warning disable CS4014
      this.ExtractFullPathAsync(entityGuid);
#pragma warning restore CS4014
  }

  protected override void Initialize()
  {
    base.Initialize();
    // A dwell time that is already non-zero is kept. The option is an int number of seconds, so 10
    // gives 10 s.
    if (this.Workspace != null && this.m_dwellTime == TimeSpan.Zero)
    {
      IOptionsExtension optionsExtension = this.Workspace.Options["General"];
      if (optionsExtension != null)
        this.m_dwellTime = TimeSpan.FromSeconds((int) optionsExtension[("EntityCyclingDwellTime")]);
    }
    // Handlers are added last, after base initialization and the dwell time.
    this.AddCommandHandlers();
  }

  /// <summary>
  /// Overwrites FullPathTitle and AllPaths when the lookup completes.
  /// </summary>
  private async Task ExtractFullPathAsync(Guid id)
  {
    FullPathResult fullPathResult = await EntityHelper.DetermineFullPathTitleAsync(this.Proxy, id, true);
    this.FullPathTitle = fullPathResult.FullPath;
    this.AllPaths = fullPathResult.AllPaths;
  }

  /// <summary>
  /// Adds no members; the data contract name and namespace identify the serialized form.
  /// </summary>
  [DataContract(Name = "TileContent", Namespace = "Lantedor.Synergis.Tiles.Contents")]
  [SerializationServiceSurrogate(typeof (TileContent))]
  protected class TileContentSerializationData : Content.ContentSerializationData
  {
  }
}
