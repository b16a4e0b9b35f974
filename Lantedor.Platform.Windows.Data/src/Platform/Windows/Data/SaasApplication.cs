namespace Lantedor.Platform.Windows.Data
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Reflection;
	using System.Text;
	using System.Threading;
	using System.Windows;
	using System.Windows.Threading;
	using Lantedor.Diagnostics;
	using Lantedor.Diagnostics.Logging;
	using Lantedor.Diagnostics.Logging.Extensions;
	using Lantedor.Platform.Interfaces.Logon;
	using Lantedor.Security.AccessControl;
	using Lantedor.Sentinel.Resources;
	using Lantedor.ServiceModel.Publishing.Core;
	using Lantedor.Synergis.Common.Config;
	using Lantedor.Synergis.Common.Enumerations;
	using Lantedor.Synergis.Windows.Data;
	using Lantedor.Synergis.Windows.Data.CommandLine;
	using Lantedor.Themes;
	using Lantedor.Utils;
	using Lantedor.Windows.Controls;
	using Lantedor.Windows.Data.Diagnostics;
	using Epsilon.Common.Interfaces.Workspace;

	/// <summary>
	/// Platform saas application.
	/// Adds login functionality.
	/// </summary>
	public abstract class SaasApplication : PlatformApplication
	{
		#region Public Properties

		/// <summary>
		/// To know if we should connect automatically.
		/// </summary>
		public bool AutoConnect { get; private set; }

		/// <summary>
		/// Property for Multiple Window Login.
		/// </summary>
		public IOnlineLoginDlg LoginWindow
		{
			get { return m_loginWindow; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance allow only one application running at the same time.
		/// </summary>
		protected override bool IsSingleInstance
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Client needs a system ID to be provided if there is no way of knowing from client application if sub-system or hub login should be invoked.
		/// </summary>
		protected string SystemId
		{
			// Null when the parameters are not the platform argument type or carry no system ID.
			// In both cases the client takes the path without a system ID.
			get { return (Parameters as DefaultCommandLineArguments)?.SystemId; }
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Initializes the application.
		/// </summary>
		public override void Initialize()
		{
			// From Synergis C.C since it fits only to our client apps
			// We do not want dependency on platform for event log error warning if file system folder was changed somehow
			EventLogService.FallbackOnApplication = true;

			// Locks "ConfigurationFiles\Common" folder inside application installation directory.
			var configFilesDir = Path.Combine(AppContext.BaseDirectory, @"..\ConfigurationFiles\Common");
			var fullFilesPath = Path.GetFullPath(configFilesDir);
			// The path is normalized with GetFullPath so that the "..\" segment is resolved before
			// the folder is registered.
			LowPrivilegeExecutionHelper.OverrideWritableFolder(fullFilesPath);

			var args = Parameters as DefaultCommandLineArguments;
			if (args != null)
			{
				AutoConnect = args.AutoConnect;
			}

			AppearanceManager.Initialize(AppearanceManager.Cremaglace);
			EmoMessageBox.SetCurrentCulture(TLanguage.CurrentCulture);

			// Let's use a different thread for login.
			CreateLoginThread();

			// The folders are created before base.Initialize, which reads and saves the mode file
			// in MachineApplicationData.
			CreateSettingFolders();

			base.Initialize();
		}

		#endregion

		#region Protected Methods

		internal void InitLoginWindow()
		{
			if(m_loginWindow != null)
			{
				// Has no effect unless OnLogin has already created the window on the login thread.
				m_loginWindow.InitializeAsync(Workspace, default);
			}
		}

		/// <summary>
		/// Subscribe to login window events.
		/// </summary>
		/// <param name="dlg">The login window.</param>
		protected virtual void SubscribeLoginWindow(IOnlineLoginDlg dlg)
		{
			if (dlg != null)
			{
				dlg.Connected += OnLoginWindowConnected;
				dlg.Closed += OnLoginWindowClosed;
			}
		}

		/// <summary>
		/// Unsubscribe from login window events.
		/// </summary>
		/// <param name="dlg">The login window.</param>
		protected virtual void UnsubscribeLoginWindow(IOnlineLoginDlg dlg)
		{
			if (dlg != null)
			{
				dlg.Connected -= OnLoginWindowConnected;
				dlg.Closed -= OnLoginWindowClosed;
			}
		}

		protected override void CloseSplash()
		{
			// Proxy is dereferenced, so it must exist when a system ID is set. The window belongs
			// to the login thread and is shown through that thread's dispatcher.
			if (!string.IsNullOrEmpty(SystemId) && !Proxy.IsLoggedOn)
			{
				Window dlg = m_loginWindow as Window;
				if (dlg != null)
				{
					Action show = new Action(
						() =>
						{
							try
							{
								dlg.Show();
								dlg.Activate();
							}
							catch (Exception error)
							{
								Logger?.TraceError(error);
							}
						}
					);

					// Will probably always happen.
					dlg.Dispatcher.BeginInvoke(show);
				}
			}

			base.CloseSplash();
		}

		/// <summary>
		/// Connects to the directory, if required.
		/// </summary>
		protected override void Connect()
		{
			// With a system ID, logging on is left to the login window on its own thread, so the
			// base command-line connection is skipped.
			if (string.IsNullOrEmpty(SystemId))
			{
				base.Connect();
			}
		}

		#endregion

		#region Private Methods

		private void CreateLoginThread()
		{
			// Start a thread to handle logging on.
			Thread loginThread = new Thread(OnLogin);
			loginThread.Name = "LoginThread";
			loginThread.IsBackground = true;
			// STA is required for a WPF window. Background lets the process exit without waiting
			// for this thread.
			loginThread.SetApartmentState(ApartmentState.STA);
			loginThread.Start();
		}

		/// <summary>
		/// Override this method to use another type of the login window.
		/// </summary>
		protected virtual IOnlineLoginDlg CreateLoginWindow()
		{
			// With the default null, OnLogin shows nothing and the login thread only runs an idle
			// dispatcher.
			return null;
		}

		/// <summary>
		/// To create the default setting folder.
		/// </summary>
		protected virtual void CreateSettingFolders()
		{
			// For LocaleUserOptionsFileManager.Instance
			CreateSettingFolder(Define.Product.LocalApplicationData);

			// For UserOptionsFileManager.Instance
			CreateSettingFolder(Define.Product.MachineApplicationData);

			// For LocalManager MachineLocalOptions.
			CreateSettingFolder(Define.Product.GlobalMachineApplicationData);
		}

		/// <summary>
		/// To create one default setting folder.
		/// </summary>
		/// <param name="path"></param>
		private void CreateSettingFolder(string path)
		{
			try
			{
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
			}
			catch (IOException ex)
			{
				// Only IOException is caught; other errors, such as a denied access, propagate out
				// of Initialize.
				Logger?.TraceError(ex);
			}
		}

		/// <summary>
		/// When login window show before connexion done, we might as well show the same preload window.
		/// </summary>
		/// <param name="screenIndex">Index of the screen where to show the animated splash screen.</param>
		/// <param name="show">bool value to show or to hide the splash screen.</param>
		protected override Lantedor.Windows.Controls.SplashScreen CreateSplashScreen(int screenIndex, bool show)
		{
			// The splash is shown only when a connection is started without the dialog. The show
			// argument is ignored and forced to true.
			if (AutoConnect || !string.IsNullOrEmpty(SystemId))
			{
				return base.CreateSplashScreen(screenIndex, true);
			}

			return null;
		}

		private void OnLogin()
		{
			Action action = new Action(() =>
			{
				// Created on the login thread, so the window is bound to that thread's dispatcher
				// and any later call must go through it.
				m_loginWindow = CreateLoginWindow();
				if (m_loginWindow != null)
				{
					SubscribeLoginWindow(m_loginWindow);

					try
					{
						string systemId = SystemId;
						if (!string.IsNullOrEmpty(systemId))
						{
							m_loginWindow.Show(true, systemId);
							m_loginWindow.Activate();
						}
						else if (!AutoConnect)
						{
							// No system ID for specific login and autoconnect false so we show login dialog.
							m_loginWindow.Show(false, null);
							m_loginWindow.Activate();
						}
					}
					catch (Exception error)
					{
						Logger?.TraceError(error);
					}
				}
			});

			Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
			try
			{
				// The handler is attached before Dispatcher.Run, which blocks until this thread's
				// dispatcher shuts down.
				dispatcher.UnhandledException += OnLoginDispatcherUnhandledException;

				dispatcher.BeginInvoke(action);
				Dispatcher.Run();
			}
			finally
			{
				dispatcher.UnhandledException -= OnLoginDispatcherUnhandledException;
			}
		}

		protected override void ValidateUserPermissions()
		{
			//We don't need any special privileges in case of saas application
		}

		#endregion

		#region Event Handlers

		private void OnLoginDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			base.OnDispatcherUnhandledException(sender, e);
		}

		private void OnLoginWindowConnected(object sender, ConnectionEventArgs e)
		{
			var currentAssembly = Assembly.GetEntryAssembly();
			// The AppFilePath will be null for saas systems.
			bool haveTheSameAppFilePath = e.AppFilePath == null || string.Equals(currentAssembly.Location, e.AppFilePath, StringComparison.InvariantCultureIgnoreCase);
			if (haveTheSameAppFilePath)
			{
				// this is redundant. The workspace should be initialized in any case after the login, see the AppBootStrapper.OnLoginDlgConnected.
				if (Workspace?.IsInitialized != true)
				{
					// If the application have the same exe, we just reshow the splashscreen.
					// That's the case for saas, because we don't have separate application per system.
					m_splashScreen = base.CreateSplashScreen(-1, true);
				}
			}
			else
			{
				// If not the same exe, we start the corresponding application with the corresponding command line parameters
				var parameters = "/d " + QuoteArgument(e.Directory) + " /u " + QuoteArgument(e.Username);

				if (!string.IsNullOrEmpty(e.Password))
				{
					parameters += " /w " + QuoteArgument(e.Password);
				}

				var psi = new ProcessStartInfo(e.AppFilePath);
				psi.Arguments = parameters;
				psi.UseShellExecute = true;
				Process.Start(psi); // We do not test for the return, we should have done it a long time before connecting.
				// Exits with code 0 right after launching the other executable, without waiting
				// for it or checking the result.
				Environment.Exit(0); // Graceful exit.
			}
		}

		private void OnLoginWindowClosed(object sender, EventArgs e)
		{
			// Closing the login window ends the process with code 0, including the case where no
			// connection was made.
			Environment.Exit(0);
		}

		/// <summary>
		/// Quotes a value so that it is read back as a single command line argument.
		/// </summary>
		private static string QuoteArgument(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return "\"\"";
			}

			if (value.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0)
			{
				return value;
			}

			var sb = new StringBuilder("\"");
			int backslashes = 0;
			foreach (char c in value)
			{
				if (c == '\\')
				{
					backslashes++;
					continue;
				}

				// Backslashes are doubled only when a quote follows them, and the quote itself is
				// escaped. For example, a\" becomes a\\\".
				sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
				backslashes = 0;
				sb.Append(c);
			}

			// Trailing backslashes are doubled so that they do not escape the closing quote. For
			// example, "c:\x y\" becomes "c:\x y\\".
			sb.Append('\\', backslashes * 2);
			sb.Append('"');
			return sb.ToString();
		}

		protected override void OnExit(ExitEventArgs e)
		{
			// Events are detached before Dispose so that closing the window during exit does not
			// call Environment.Exit again.
			if (m_loginWindow != null)
			{
				UnsubscribeLoginWindow(m_loginWindow);
				m_loginWindow.Dispose();
				m_loginWindow = null;
			}

			base.OnExit(e);
		}

		private IOnlineLoginDlg m_loginWindow;
		#endregion
	}
}
