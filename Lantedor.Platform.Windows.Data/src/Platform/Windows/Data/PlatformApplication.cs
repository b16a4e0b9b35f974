namespace Lantedor.Platform.Windows.Data
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Threading;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Interop;
	using System.Windows.Media;
	using System.Windows.Threading;
	using System.Xml;
	using System.Xml.Serialization;
	using Lantedor.Automation.Grammar;
	using Lantedor.Diagnostics;
	using Lantedor.Diagnostics.Logging;
	using Lantedor.Diagnostics.Logging.Targets;
	using Lantedor.Drawing.Renderers;
	using Lantedor.HealthMonitoring;
	using Lantedor.HealthMonitoring.Providers;
	using Lantedor.Platform.Windows.Data.Helpers;
	using Lantedor.Platform.Windows.Data.Templates;
	using Lantedor.Resources;
	using Lantedor.Security.AccessControl;
	using Lantedor.ServiceModel.Publishing.Core;
	using Lantedor.Sentinel.Resources;
	using Lantedor.Synergis.Common.Config;
	using Lantedor.Synergis.Common.Enumerations;
	using Lantedor.Synergis.Common.Interfaces.Services;
	using Lantedor.Synergis.Common.Interfaces.Tasks;
	using Lantedor.Synergis.Configuration.ApplicationSettings;
	using Lantedor.Synergis.Windows.Data;
	using Lantedor.Synergis.Windows.Data.Application;
	using Lantedor.Synergis.Windows.Data.CommandLine;
	using Lantedor.Synergis.Windows.Data.Tasks;
	using Lantedor.Themes;
	using Lantedor.Threading;
	using Lantedor.Utils;
	using Lantedor.Windows.Controls;
	using Lantedor.Windows.Controls.Templates;
	using Lantedor.Windows.Data;
	using Lantedor.Windows.Data.Automation;
	using Lantedor.Windows.Data.Diagnostics;
	using Lantedor.Windows.Forms;
	using Lantedor.Windows.Forms.Controls;

	/// <summary>
	/// Provides common application features
	/// </summary>
	public abstract class PlatformApplication : WorkspaceApplication
	{
		#region Public Static Properties

		/// <summary>
		/// Gets the current platform application instance.
		/// </summary>
		public static PlatformApplication Current
		{
			// The first read caches the result of casting Application.Current, so it stays null if
			// that cast fails and is retried on the next call; once set, it is never reset.
			get
			{
				if (s_current == null)
				{
					s_current = Application.Current as PlatformApplication;
				}
				return s_current;
			}
		}

		#endregion

		#region Public Abstract Properties

		/// <summary>
		/// Gets the application type.
		/// </summary>
		public abstract ApplicationType ApplicationType { get; }

		#endregion

		#region Protected Properties

		/// <summary>
		/// Gets a value that indicates whether the application is running in local mode.
		/// </summary>
		protected bool IsLocalMode => (Workspace?.Services?.Get<IDirectoryService>()?.IsLocalMode).GetValueOrDefault(false);

		#endregion

		#region Public Properties

		/// <summary>
		/// Determines if the application is a SaaS (Security Center Hub), which means authentication via OIDC and multiple systems.
		/// </summary>
		public bool IsSaasApplication
		{
			// Only the Config and Sentinel application types count as SaaS; any other type returns
			// false.
			get { return ApplicationType == ApplicationType.Config || ApplicationType == ApplicationType.Sentinel; }
		}

		/// <summary>
		/// Gets the basic application mode
		/// </summary>
		public PlatformApplicationMode Mode
		{
			get { return m_mode; }
		}

		/// <summary>
		/// Gets the datastore proxy object.
		/// </summary>
		public Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy Proxy
		{
			get
			{
				if (Workspace != null)
				{
					return Workspace.Proxy;
				}

				return null;
			}
		}

		/// <summary>
		/// Returns the application workspace.
		/// </summary>
		public new Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace
		{
			get
			{
				return base.Workspace as Epsilon.Common.Interfaces.Workspace.IWorkspace;
			}
		}

		#endregion

		#region Constructors

		static PlatformApplication()
		{
			// Reads the private static field of SystemParameters that stores the menu drop
			// alignment. The result is null if that field cannot be found, and
			// EnsureStandardPopupAlignment then does nothing.
			MenuDropAlignmentField = typeof(SystemParameters).GetField("_menuDropAlignment", BindingFlags.Static | BindingFlags.NonPublic);

			// The alignment is forced once when the type loads and again each time
			// SystemParameters raises a change. A change in the Windows setting would otherwise
			// turn right-aligned popups back on while the application is running.
			EnsureStandardPopupAlignment();

			SystemParameters.StaticPropertyChanged += OnSystemParametersStaticPropertyChanged;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// This runs for every static SystemParameters change, not just menu alignment. Reapplying
		/// the override is harmless because the method only writes when the alignment is currently
		/// on.
		/// </summary>
		private static void OnSystemParametersStaticPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			EnsureStandardPopupAlignment();
		}

		protected override void OnStartup(StartupEventArgs e)
		{
			// Auto-select text when popping-up and TAB hit
			EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotFocusEvent, new RoutedEventHandler(this.TextBoxGotFocus));

			base.OnStartup(e);
		}

		/// <summary>
		/// Called when the AppDomain has unhandled exception.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnAppDomainUnhandledException(UnhandledExceptionEventArgs e)
		{
			// Log the exception
			if (e.ExceptionObject is Exception ex)
			{
				// Trace the exception.
				GlobalLogManager.GetClassLogger(GetType()).Error?.Trace(ex);

				// When it's a security exception, trace the exception to the event log so that admin can discover this quickly.
				if (ex is System.Security.SecurityException || ex is UnauthorizedAccessException)
				{
					EventLogTarget.Logger.TraceError(ex, ex.Message);
				}

				if (Debugger.IsAttached)
					Debugger.Break();
			}

			base.OnAppDomainUnhandledException(e);
		}

		protected override void OnExit(ExitEventArgs e)
		{
			if (m_lifecycleStatusProvider != null)
			{
				// The health session is closed only when a lifecycle provider was registered,
				// which happens only for application types that HealthMonitoringContext supports.
				m_lifecycleStatusProvider.InvokeEnd();
				HealthMonitoringSession.SingleInstance.Close();
			}

			base.OnExit(e);
		}

		/// <summary>
		/// Receives and processes the command line parameters from subsequences instances.
		/// </summary>
		/// <param name="e">EventArgs containing the command line used for invoking the subsequent instance.</param>
		protected override void OnStartupNextInstance(StartupNextInstanceEventArgs e)
		{
			base.OnStartupNextInstance(e);

			ApplicationDiagnostic.TraceFormat("Receiving command line parameters from other instance ({0})", e.CommandLine);

			var parameters = new DefaultCommandLineArguments();
			// The forwarded command line is parsed into a fresh argument object, so the parameters
			// of the running instance are left unchanged.
			var args = CommandLine.SplitArguments(e.CommandLine);
			CommandLine.Process(parameters, args, null);

			if (!string.IsNullOrEmpty(parameters.OpenTasks))
			{
				var tasks = parameters.OpenTasks;

				if (!string.IsNullOrEmpty(tasks))
				{
					// OpenTasks is a comma-separated list of GUIDs. Entries that fail
					// Guid.TryParse, including empty entries such as the one from a trailing
					// comma, are skipped without any message. For example, "a,,b" yields three
					// entries and skips the empty one.
					var taskArray = tasks.Split(',');

					foreach (var split in taskArray)
					{
						Guid taskGuid;

						if (Guid.TryParse(split, out taskGuid))
						{
							// A GUID that names a known task descriptor opens that task; otherwise
							// it is tried as a command ID. A GUID that matches neither is ignored.
							var tDesc = TaskProvider.GetTaskDescriptor(taskGuid);

							if (tDesc != null)
							{
								var taskExtension = Workspace.TaskExtensions.GetChild(taskGuid);

								if (taskExtension != null && taskExtension.CanExecute)
								{
									try
									{
										// One failing task is logged and does not stop the
										// remaining GUIDs in the list from being processed.
										taskExtension.Execute(tDesc.Name);
									}
									catch (Exception ex)
									{
										ApplicationDiagnostic.Trace(string.Format("Unable to create the command line task ({0})", taskGuid), ex);
									}
								}
							}
							else
							{
								// Try as a command.
								if (Workspace.CommandManager.Commands.ContainsKey(taskGuid))
								{
									Workspace.CommandManager.ExecuteCommand(taskGuid);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Called when the workspace is initialized.
		/// </summary>
		protected override void OnWorkspaceInitialized(object sender, Lantedor.Workspace.InitializedEventArgs e)
		{
			base.OnWorkspaceInitialized(sender, e);

			// Start connecting after splash screen has shown
			Dispatcher.BeginInvoke(new Action(Connect));
		}

		/// <summary>
		/// Initializes the application.
		/// </summary>
		public override void Initialize()
		{
			// Make sure we use this directory as our current directory.
			Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

			// Starting point - application is loading.
			m_loadingStatusText = TLanguage.GetString(Tkey.WORD_LOADING);

			// The thread is named before the diagnostic session is created, so the session can
			// record the name.
			Thread.CurrentThread.Name = "Main thread";
			ThreadDiagnostic.CreateSession();

			// This must run before base.Initialize so that the render mode and frame rate are set
			// before any window is created.
			ApplySpecificConfigurations();

			// Valid mode that resulting of the parameters.
			m_mode = RetrieveApplicationMode();
			// The branding flag comes from the saved mode file and is set before base.Initialize
			// builds the UI.
			Branding.UseBranding = m_mode.UseBranding;

			// Any other exception from base.Initialize propagates. After the
			// NullReferenceException below, the rest of initialization is skipped.
			try
			{
				base.Initialize();
			}
			catch (NullReferenceException)
			{
				// The null reference exception is thrown if the IoC is no longer valid because the assemblies 
				// are getting unloaded from the application domain.
				return;
			}

			// Module initializers receive the Workspace, so they must run after base.Initialize
			// has created it.
			InvokeModuleInitializers();

			ValidateUserPermissions();

			AudioHelper.Initialize(Proxy);

			WebBrowserHelper.Initialize();

			// Load predefined locale distances.
			PredefinedDistances.Initialize(Workspace);

			if (HealthMonitoringContext.IsSupported(ApplicationType))
			{
				// Proxy is dereferenced here, so the workspace proxy must exist at this point for
				// supported application types.
				m_lifecycleStatusProvider = new LifecycleStatusProvider(Proxy.ApplicationGuid, ApplicationType);
				HealthMonitoringSession.SingleInstance.Register(m_lifecycleStatusProvider, 1);
			}

			// Check if we need to apply multimonitor fullscreen mode
			if (Parameters.Fullscreen == true || Parameters.ForceFullscreen == true)
				Workspace.IsMultipleMonitor = true;

			// We use the AppDispatcher or else, we'll reference the dispatcher of the thread that initializes the application.
			// That's a problem since the thread of the initializer is not always the same (LoginWindow...).
			m_dispatcherMonitor = new DispatcherMonitor(this.Dispatcher, this.Workspace.Proxy);
		}

		/// <summary>
		/// Connects to the directory, if required.
		/// </summary>
		protected virtual void Connect()
		{
			// This does nothing unless Parameters is the platform argument type. ShowLogIn is
			// skipped when no directory service is registered.
			if (Parameters is DefaultCommandLineArguments platformParameters)
			{
				// Create connection from command line parameters.
				var connection = platformParameters.CreateDirectoryConnection();

				// Log on now.
				var dirService = Workspace.Services.Get<IDirectoryService>();
				dirService?.ShowLogIn(connection);
			}
		}

		/// <summary>
		/// Creates the command line argument object.
		/// If overriden, return a derrived type.
		/// </summary>
		/// <returns>The command line argument object.</returns>
		protected override Lantedor.Windows.Data.CommandLine.DefaultCommandLineArguments CreateCommandLineArguments()
		{
			// The instance is kept in m_parameters because RetrieveApplicationMode and
			// TraceCommandLineParameters read the typed fields from it.
			m_parameters = new DefaultCommandLineArguments();
			return m_parameters;
		}

		protected override void InitializeApplicationSkin()
		{
			// Localized labels must reach AppearanceManager before base.InitializeApplicationSkin
			// applies the skin.
			AppearanceManager.InitializeLabels(TLanguage.GetString(Tkey.PASSWORD_POLICY_LOWERCASE_LABEL),
											TLanguage.GetString(Tkey.PASSWORD_POLICY_MIN_LENGTH_LABEL),
											TLanguage.GetString(Tkey.PASSWORD_POLICY_MIN_CHARACTERS_LABEL),
											TLanguage.GetString(Tkey.PASSWORD_POLICY_MAX_CHARACTERS_LABEL),
											TLanguage.GetString(Tkey.PASSWORD_POLICY_SPECIAL_CHARACTERS_LABEL),
											TLanguage.GetString(Tkey.PASSWORD_POLICY_UPPERCASE_LABEL),
											TLanguage.GetString(Tkey.PLACEHOLDER_DATE_TIME),
											TLanguage.GetString(Tkey.FORMATTED_MONTH_DAY),
											TLanguage.GetString(Tkey.NUMERIC_ERROR),
											TLanguage.GetString(Tkey.EMAIL_ERROR));

			base.InitializeApplicationSkin();

			// A single LooknFeelManager and its SkinManager are shared by every Windows Forms
			// control type listed below, so they all render with the same skin.
			var looknFeelManager = new LooknFeelManager();
			StormForm.LooknFeelManager = looknFeelManager;
			StormBorderlessForm.LooknFeelManager = looknFeelManager;
			StormButtonSkinManager.SetSkinManager(looknFeelManager.SkinManager);
			StormSplitContainer.SkinManager = looknFeelManager.SkinManager;
			StormPanel.SkinManager = looknFeelManager.SkinManager;
			StormTextBox.SkinManager = looknFeelManager.SkinManager;
			StormTrackBar.SkinManager = looknFeelManager.SkinManager;
			StormRadioButton.SkinManager = looknFeelManager.SkinManager;
			StormCheckBox.SkinManager = looknFeelManager.SkinManager;
			StormIPTextBox.SkinManager = looknFeelManager.SkinManager;
			StormComboStrip.SkinManager = looknFeelManager.SkinManager;
			Segment.SetSkinManager(looknFeelManager.SkinManager);
			MenuSegmentHeader.SkinManager = looknFeelManager.SkinManager;
			StormGroupBox.SkinManager = looknFeelManager.SkinManager;

			// Override the default Renderer.
			System.Windows.Forms.ToolStripManager.Renderer = new StormBaseRenderer();

			// Both template sets are loaded; the control templates come first, ahead of the
			// platform ones.
			Lantedor.Windows.Controls.Templates.TemplatesLoader.LoadTemplates();
			Lantedor.Platform.Windows.Data.Templates.TemplatesLoader.LoadTemplates();
		}

		/// <summary>
		/// Called when a textbox is got the focus.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void TextBoxGotFocus(object sender, RoutedEventArgs e)
		{
			// The Tab key state is read while focus arrives. Selecting all text only on Tab keeps
			// a mouse click from replacing the caret position with a full selection.
			bool isPressed = Keyboard.IsKeyDown(Key.Tab);

			if (sender is TextBox textBox)
			{
				// Auto-select text when popping-up and TAB hit.
				if (isPressed)
				{
					textBox.SelectAll();
				}
				else
				{
					// When focus arrives without Tab, any existing selection is collapsed.
					textBox.SelectionLength = 0;
				}
			}
		}

		/// <summary>
		/// Finds and calls module initializers to initialize templates + other stuff required by Epsilon framework.
		/// </summary>
		private void InvokeModuleInitializers()
		{
			var stopwatch = new Stopwatch();
			stopwatch.Start();

			try
			{
				// Find and invoke ModuleInitializer.Initialize()s
				foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
				{
					// OK, this is simple... Let's just do this for all Lantedor types.
					// Better than adding a specific configuration file for it.
					if (a.FullName.StartsWith("Lantedor.Platform"))
					{
						// SafeGetTypes is used so that an assembly whose types fail to load does
						// not stop the scan.
						var list = a.SafeGetTypes();

						foreach (var t in list)
						{
							// OK, this is a loose implementation of a module initializer pattern..
							// Let me know if you have a better idea... My points here is that we want to avoid referencing Lantedor.Platform.Windows.Controls" here because we want
							// to avoid circular references when controls are defining their own initializer.
							if (t.Name == "ModuleInitializer")
							{
								// This is a call to a static method, so no need for an instance.

								var method = t.GetMethod("Initialize", new Type[] { typeof(Epsilon.Common.Interfaces.Workspace.IWorkspace) });

								// This is invoked as static (with a null target), so an
								// instance-only Initialize with this signature would fail. That
								// exception, or any thrown by an initializer, ends the whole loop
								// and is logged below.
								if (method != null)
								{
									// Yes, it a bit slow, especially if initializers are doing some i/o, so we do this once and then inject ourselves.
									method.Invoke(null, new object[] { Workspace });
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ApplicationDiagnostic.Trace("Unable to load templates in Lantedor.Platform.Windows.Controls", ex);
			}

			stopwatch.Stop();

			var elapsedTime = stopwatch.ElapsedMilliseconds;
			ApplicationDiagnostic.Trace(string.Format("Calling ModuleInitializers took {0} ms", elapsedTime));
		}

		/// <summary>
		/// Determines whether current application have to switch to IsExiting mode. It depends whether it is maximized (a single instance) or minimized.
		/// </summary>
		protected override bool OnSingleInstanceCheckFailed()
		{
			var processName = Process.GetCurrentProcess().ProcessName;
			var exeName = string.Format("{0}.exe", processName);

			var caption = string.Format(TLanguage.GetString(Tkey.PLATFORM_APPLICATION_ALREADY_RUNNING), exeName);
			var msg = string.Format(TLanguage.GetString(Tkey.PLATFORM_APPLICATION_ALREADY_RUNNING_DESC), exeName);

			var result = MessageBox.Show(msg, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);

			// Returns true only if the user dismisses the box without OK, for example by closing
			// it.
			return result != MessageBoxResult.OK;
		}

		/// <summary>
		/// This is where we parse the command line parameters
		/// that the users has choosed.
		/// </summary>
		protected override void ParseCommandLineParameters()
		{
			// The language override is applied after the base parsing. An unknown culture name is
			// logged and the default language is kept.
			base.ParseCommandLineParameters();

			var language = Parameters.Language;
			if (!string.IsNullOrEmpty(language))
			{
				try
				{
					var culture = new CultureInfo(language);
					TBaseResource.OverrideLanguage(culture);
				}
				catch (CultureNotFoundException ex)
				{
					ApplicationDiagnostic.Trace("Unable to override application's language", ex);
				}
			}
		}

		/// <summary>
		/// To set the AppMode.
		/// </summary>
		public virtual bool SetApplicationMode(PlatformApplicationMode mode)
		{
			// A failure to create the folder is only logged as a warning. The write that follows
			// then fails and returns false.
			var machineAppData = Define.Product.MachineApplicationData;

			// Create directory if it does not already exist
			try
			{
				if (!Directory.Exists(machineAppData))
				{
					Directory.CreateDirectory(machineAppData);
				}
			}
			catch (Exception ex)
			{
				EventLogTarget.Logger.TraceWarning(ex, "Unable to create folder for Machine options.");
			}

			// Save file as XML.
			try
			{
				var fileName = Path.Combine(machineAppData, ApplicationModeFile);

				var ns = new XmlSerializerNamespaces();
				// An empty prefix and namespace keep the xsi and xsd declarations off the root
				// element. Together with OmitXmlDeclaration this writes a bare <ApplicationMode>
				// element.
				ns.Add("", "");
				var settings = new XmlWriterSettings() { OmitXmlDeclaration = true, Indent = true };

				// StreamWriter overwrites any existing file.
				using (var sw = new StreamWriter(fileName))
				{
					using (XmlWriter w = XmlWriter.Create(sw, settings))
					{
						var xs = new XmlSerializer(typeof(PlatformApplicationMode));
						xs.Serialize(w, mode, ns);
					}
				}
			}
			catch (Exception e)
			{
				ApplicationDiagnostic.Trace("Error occurred while setting the ApplicationMode", e);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Set is exiting flag without calling the IsExiting method.
		/// </summary>
		/// <param name="value">Set value for <see cref="WorkspaceApplication.IsExiting"/> property.</param>
		internal void SetIsExiting(bool value)
		{
			IsExiting = value;
		}

		/// <summary>
		/// To manage the AppMode.
		/// </summary>
		public virtual bool SwitchMode(ApplicationMode mode)
		{
			// This changes the in-memory mode before saving, so it still takes effect for this
			// session even if the save returns false.
			m_mode.Mode = mode;
			return SetApplicationMode(m_mode);
		}

		/// <summary>
		/// Trace the common parameters.
		/// </summary>
		protected override void TraceCommandLineParameters()
		{
			base.TraceCommandLineParameters();

			// Our common parameters.
			ApplicationDiagnostic.TraceFormat("AutoConnect = {0}", m_parameters.AutoConnect);
			ApplicationDiagnostic.TraceFormat("Directory = {0}", m_parameters.Directory);
			// The value traced under the label "Offline" is the Local parameter.
			ApplicationDiagnostic.TraceFormat("Offline = {0}", m_parameters.Local);
			ApplicationDiagnostic.TraceFormat("Username = {0}", m_parameters.Username);
			ApplicationDiagnostic.TraceFormat("SupervisorName = {0}", m_parameters.SupervisorName);
			ApplicationDiagnostic.TraceFormat("UseWindowsAuthentication = {0}", m_parameters.UseWindowsAuthentication);
		}

		/// <summary>
		/// Set some specific platform configurations from the application configuration file.
		/// </summary>
		private static void ApplySpecificConfigurations()
		{
			if (ApplicationConfigurationBase.GetCurrentConfiguration() is UiApplicationConfigurationBase config)
			{
				if (config.Animations.DesiredFrameRate.HasValue)
				{
					FrameRateHelper.DesiredFrameRate = config.Animations.DesiredFrameRate;
				}

				if (config.Presentation.DisableHardwareAcceleration)
				{
					RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
				}

				if (config.Presentation.EnableAutomationPeers)
				{
					AutomationPeerHelper.EnableAutomationPeers = true;
				}
			}
		}

		private static void EnsureStandardPopupAlignment()
		{
			// OK, here's the thing:
			// If they have some crazy (and I meant this word) behaviour for some buttons / texts
			// in the GUI (popup like from the format menu or calendar on date picker)
			// it's probably because someone has enabled popup alignment in control panel (display options under ease of access).
			// Well, field below is where this boolean is stored.
			//
			// The thing is that it applies to all applications, that's why we're disabling it, to make sure that
			// every australian reads the manual!
			if (SystemParameters.MenuDropAlignment && MenuDropAlignmentField != null)
			{
				MenuDropAlignmentField.SetValue(null, false);
			}
		}

		/// <summary>
		/// Checks whether we are able to create a dummy proxy service or not
		/// </summary>
		private bool CanCreateDummyProxyService()
		{
			try
			{
				// Share the service in the same process (in memory, not a real proxy).
				GlobalServiceHost.ServicePortal.CreateServiceProxy<Lantedor.ServiceModel.ServiceInterfaces.ILantedorService>("DummyService");
				return true;
			}
			catch (Exception ex)
			{
				ApplicationDiagnostic.Trace("Unable to create a dummy proxy service", ex);
			}

			return false;
		}

		/// <summary>
		/// Retrieve the ApplicationMode
		/// </summary>
		protected virtual PlatformApplicationMode RetrieveApplicationMode()
		{
			// This starts from the shared static Default instance.
			var appMode = PlatformApplicationMode.Default;

			try
			{
				var fileName = Path.Combine(Define.Product.MachineApplicationData, ApplicationModeFile);

				if (File.Exists(fileName))
				{
					using (StreamReader sr = new StreamReader(fileName))
					{
						var xs = new XmlSerializer(typeof(PlatformApplicationMode));
						appMode = xs.Deserialize(sr) as PlatformApplicationMode;
					}
				}
				else
				{
					// just save the default value...no need to catch an error here if we can't save...who care...save this session only
					SetApplicationMode(PlatformApplicationMode.Default);
				}

				// Deserialize can return null or an object of another type through the 'as' cast;
				// both fall back to Default.
				if (appMode == null)
				{
					appMode = PlatformApplicationMode.Default;
				}

				// A non-empty AppMode on the command line overrides the Mode that was loaded from
				// the file. This mutates the object returned here, which can be the shared Default
				// instance, and the override is not saved.
				if (!string.IsNullOrEmpty(m_parameters.AppMode))
				{
					appMode.Mode = m_parameters.Mode;
				}
			}
			catch (Exception e)
			{
				ApplicationDiagnostic.Trace("Error occurred while retrieving the ApplicationMode", e);
				// Any read or parse error, including a corrupt file, falls back to Default without
				// overwriting the file.
				appMode = PlatformApplicationMode.Default;
			}

			return appMode;
		}

		/// <summary>
		/// Checks whether the user has the privileges required by the application and warns the user otherwise.
		/// </summary>
		protected virtual void ValidateUserPermissions()
		{
			if (!CanCreateDummyProxyService())
			{
				// The message names the machine key store folder under CommonApplicationData.
				var msg = string.Format(TLanguage.GetString(Tkey.INSUFFICIENT_PRIVILEGES),
						Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Microsoft\Crypto\RSA\MachineKeys"));

				EmoMessageBox.Show(msg, string.Empty, TLanguage.GetString(Tkey.PLATFORM_LOGIN_ERR_WINCNXTITLE), string.Empty, EmoMessageBoxImage.ERROR, EmoMessageBoxInput.OK);
			}
		}

		#endregion

		/// <summary>
		/// This field points at the shared Default instance until Initialize replaces it.
		/// SwitchMode therefore mutates Default if it is called before the mode has been loaded.
		/// </summary>
		private PlatformApplicationMode m_mode = PlatformApplicationMode.Default;
		private DispatcherMonitor m_dispatcherMonitor;
		private LifecycleStatusProvider m_lifecycleStatusProvider;
		private DefaultCommandLineArguments m_parameters;
		private const string ApplicationModeFile = "ApplicationMode.xml";

		private static PlatformApplication s_current;
		private static readonly FieldInfo MenuDropAlignmentField;
	}

	/// <summary>
	/// Platform application basic mode.
	/// </summary>
	[XmlRoot("ApplicationMode")]
	public sealed class PlatformApplicationMode
	{
		/// <summary>
		/// Flag to use full-branding for the application (hide Tech Support, etc).
		/// </summary>
		[XmlElement("UseBranding")]
		public bool UseBranding { get; set; }

		/// <summary>
		/// The application mode (Administrator or Guard).
		/// </summary>
		[XmlElement("Mode")]
		public ApplicationMode Mode { get; set; }

		/// <summary>
		/// Default constructor.
		/// </summary>
		public PlatformApplicationMode()
		{
			// With these defaults a missing XML element deserializes as no branding and
			// ApplicationMode.None.
			UseBranding = false;
			Mode = ApplicationMode.None;
		}

		/// <summary>
		/// Debugging string.
		/// </summary>
		public override string ToString()
		{
			var type = GetType();

			return string.Format("{0} : {1}", type.Name, Mode);
		}

		/// <summary>
		/// Access to default instance.
		/// </summary>
		public static readonly PlatformApplicationMode Default = new PlatformApplicationMode();
	}
}
