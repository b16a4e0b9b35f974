/*
 * Keeps a process-wide cache that maps type-name strings to resolved Type objects, with null
 * meaning a name known not to resolve. The cache starts with a fixed set of names mapped to null,
 * and Get fills it lazily through Type.GetType. Initialize scans the workspace's assemblies on a
 * thread-pool thread and adds every IContent implementation under its full name. All reads and
 * writes of the dictionary lock on the dictionary itself, and the debug routines can list or empty
 * it at runtime.
 */
using Lantedor.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;

namespace Lantedor.Synergis.Tiles.Helpers
{
#region Class : TypeStore

	public sealed class TypeStore
	{
		#region Instance

		private static TypeStore instance;
		/// <summary>
		/// Creates the single instance on first access, and the constructor seeds the default
		/// entries at that point.
		/// </summary>
		public static TypeStore Instance
		{
			get
			{
				if (TypeStore.instance == null)
				{
					TypeStore.instance = new TypeStore();

				}

				return TypeStore.instance;
			}
		}

		#endregion

		#region Members

		/// <summary>
		/// Keys are type names, and a null value records a name that was looked up and did not
		/// resolve.
		/// </summary>
		private readonly Dictionary<string, Type> m_dicTypes = new Dictionary<string, Type>();

		#endregion

		#region Debug Routines

		[Lantedor.Diagnostics.Logging.DebugMethod(DisplayName = "clean", Description = "Cleans the types buffered in the type store", IsHidden = true, IsSecured = true)]
		public void Clean()
		{
			lock (this.m_dicTypes)
			{
				// This also removes the seeded null entries, so afterwards those names go through
				// Type.GetType again.
				this.m_dicTypes.Clear();
			}
			TypeStore.Log("Type store has been cleaned.\r\n");
		}

		[Lantedor.Diagnostics.Logging.DebugMethod(DisplayName = "diag", Description = "Shows a diagnostic of the type store")]
		public void DisplayDiagnostic()
		{
			StringBuilder message = new StringBuilder();

			message.AppendLine();
			message.AppendLine("---------------------------------------------------------");
			message.AppendLine("-- Type store diagnostic                               --");
			message.AppendLine("---------------------------------------------------------");
			lock (this.m_dicTypes)
			{
				message.AppendLine(string.Format("Count = {0}", m_dicTypes.Count));
				message.AppendLine("- - - - - - - - - - - - - - - - - - - - - - - - - - - - -");

				int nIndex = 1;
				foreach (KeyValuePair<string, Type> kvp in this.m_dicTypes)
				{
					// IsValid is false for cached null entries, and the index is zero-padded to
					// two digits, so the first line reads "01: name (IsValid=True)".
					message.AppendLine(string.Format("{0:00}: {1} (IsValid={2})", nIndex++, kvp.Key, (kvp.Value != null)));
				}
			}

			message.AppendLine("---------------------------------------------------------");
			message.AppendLine();

			TypeStore.Log(message.ToString());
		}

		#endregion

		#region Constructor

		private TypeStore()
		{
			this.InsertDefaultTypes();
		}

		#endregion

		#region Initialization

		public void Initialize(Lantedor.Workspace.IWorkspace workspace)
		{
			// Returns at once, and until the scan finishes, Get resolves names only through
			// Type.GetType.
			ThreadPool.QueueUserWorkItem((waitCallback_State) =>
				{
					this.InternalInitialize(workspace);
				});
		}

		#endregion

		#region Get/Add

		public Type Get(string typeName)
		{
			Type type = null;
			lock (this.m_dicTypes)
			{
				// Cached hits include null, so a name that failed once is never looked up again.
				if (this.m_dicTypes.ContainsKey(typeName))
				{
					type = this.m_dicTypes[typeName];
				}
				else
				{
					try
					{
						type = Type.GetType(typeName);
						// Caches a null result from Type.GetType too. If GetType throws, nothing
						// is cached and null is returned, so the next call tries again.
						this.m_dicTypes.Add(typeName, type);
					}
					catch
					{
					}
				}
			}

			return type;
		}

		/// <summary>
		/// Names mapped to null here make Get return null without calling Type.GetType. Add throws
		/// on a duplicate key, so each name may appear only once.
		/// </summary>
		private void InsertDefaultTypes()
		{
			//These are types that we can't find in the assemblies. Weird.
			m_dicTypes.Add("Shell IDList Array", null);
			m_dicTypes.Add("Shell Object Offsets", null);
			m_dicTypes.Add("UsingDefaultDragImage", null);
			m_dicTypes.Add("DragImageBits", null);
			m_dicTypes.Add("DragContext", null);
			m_dicTypes.Add("InShellDragLoop", null);
			m_dicTypes.Add("FileDrop", null);
			m_dicTypes.Add("FileNameW", null);
			m_dicTypes.Add("FileName", null);
			m_dicTypes.Add("PersistentObject", null);
			m_dicTypes.Add("DragSourceHelperFlags", null);
			m_dicTypes.Add("IsShowingLayered", null);
			m_dicTypes.Add("DragWindow", null);
			m_dicTypes.Add("IsComputingImage", null);
			m_dicTypes.Add("DropDescription", null);
			m_dicTypes.Add("DisableDragText", null);
			m_dicTypes.Add("ComputedDragImage", null);
			m_dicTypes.Add("IsShowingText", null);
			m_dicTypes.Add("Text", null);
			m_dicTypes.Add("OEMText", null);
			m_dicTypes.Add("UnicodeText", null);
			m_dicTypes.Add("Woozle", null);
			m_dicTypes.Add("Object Descriptor", null);
			m_dicTypes.Add("Rich Text Format", null);
			m_dicTypes.Add("HTML Format", null);
			m_dicTypes.Add("System.String", null);
			m_dicTypes.Add("EnhancedMetafile", null);
			m_dicTypes.Add("System.Drawing.Imaging.Metafile", null);
			m_dicTypes.Add("MetaFilePict", null);
			m_dicTypes.Add("Embed Source", null);
			m_dicTypes.Add("Link Source", null);
			m_dicTypes.Add("Link Source Descriptor", null);
			m_dicTypes.Add("ObjectLink", null);
			m_dicTypes.Add("HyperlinkWordBkmk", null);
			m_dicTypes.Add("DragSource", null);
		}

		private void InternalInitialize(Lantedor.Workspace.IWorkspace workspace)
		{
			try
			{
				HashSet<Assembly> assemblies = new HashSet<Assembly>();

				// The HashSet drops an assembly that is reached more than once, for example when
				// several modules share one assembly.
				assemblies.Add(Assembly.GetExecutingAssembly());

				Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().Where((x) =>
				{
					// The match ignores case, and only the first loaded assembly that matches is
					// used.
					return x.FullName.ToLowerInvariant().StartsWith("lantedor.sdk.workspace");
				}).FirstOrDefault();

				if (assembly != null)
				{
					assemblies.Add(assembly);
				}

				foreach (Lantedor.Workspace.Modules.IModule module in workspace.Modules)
				{
					Type type = module.GetType();
					assemblies.Add(type.Assembly);
				}

				List<Type> types = new List<Type>();

				// Each failure is traced per assembly, so one assembly that cannot be read does
				// not stop the scan of the others.
				foreach (Assembly tempAssembly in assemblies)
				{
					try
					{
						foreach (Type type in tempAssembly.SafeGetTypes())
						{
							if (type.IsImplementationOf(typeof(Lantedor.Synergis.Common.Interfaces.Contents.IContent)))
							{
								types.Add(type);
							}
						}
					}
					catch (Exception ex)
					{
						workspace?.Services.Get<Lantedor.Synergis.Common.Interfaces.Services.IDiagnosticService>()?.Trace("Unable to extract types from " + tempAssembly.FullName, ex);
					}
				}

				// Matching types are gathered without the lock and inserted in one locked pass, so
				// Get callers wait only for the insert.
				lock (this.m_dicTypes)
				{
					foreach (Type currentType in types)
					{
						string strTypeName = currentType.FullName;
						if (!string.IsNullOrEmpty(strTypeName) &&
							!this.m_dicTypes.ContainsKey(strTypeName))
						{
							this.m_dicTypes.Add(strTypeName, currentType);
						}
					}
				}
			}
			catch (Exception ex)
			{
				workspace?.Services.Get<Lantedor.Synergis.Common.Interfaces.Services.IDiagnosticService>()?.Trace("Error occurred while initializing the TypeStore", ex);
			}
		}
		#endregion

		#region Helpers

		private static void Log(string strMessage)
		{
			Lantedor.Diagnostics.Logging.DebugMethodContext.Output.AppendLine(strMessage);
		}

		#endregion
	}

#endregion
}
