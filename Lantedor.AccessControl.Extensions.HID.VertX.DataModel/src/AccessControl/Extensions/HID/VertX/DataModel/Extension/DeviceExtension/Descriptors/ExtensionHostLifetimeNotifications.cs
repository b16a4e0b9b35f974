/*
 * Creates two encryption services when the host loads, one in the regular encryption domain and
 * one in the secure domain, both named by the "AccessManager" settings. Each service gets a
 * service-lost handler that rebuilds it. On shutdown, the subscriptions are dropped and the
 * regular encryption domain is destroyed, then shutdown subscribers are notified and the extension
 * base is released. The single instance is reached through Instance, and the service fields are
 * set only after OnHostLoad has run.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors
{
	using System;
	using Lantedor.Configuration;
	using Lantedor.ServiceModel;
	using Lantedor.ServiceModel.Publishing.Core;
	using Lantedor.Sentinel.Common.Config.Settings;
	using Lantedor.AccessControl.Extensions.HID.VertX.Utilities;
	using Lantedor.Sentinel.DeviceExtension;
	using Lantedor.Synergis.Common.Interfaces.AccessManager;
	using Unity;
	using AccessControlVertXSettings = Lantedor.Sentinel.Common.Config.Settings.AccessControlVertXSettings;
	using GlobalServiceHost = Lantedor.ServiceModel.Publishing.Core.GlobalServiceHost;

	public class ExtensionHostLifetimeNotifications : IHostlifetimeAware
	{
		/// <summary>
		/// Built on first read of Instance. Later reads return the same object, and the private
		/// constructor keeps other code from creating more.
		/// </summary>
		private static ExtensionHostLifetimeNotifications s_instance;

		/// <summary>
		/// Set through the out parameter of CreateServiceIfNotExist. It stays null until then,
		/// which is why unregistering checks it.
		/// </summary>
		private IVertXEncryption m_vertXEncryption;

		private IVertXEncryption m_secureVertXEncryption;

		public static ExtensionHostLifetimeNotifications Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new ExtensionHostLifetimeNotifications();
				}

				return s_instance;
			}
		}

		private ExtensionHostLifetimeNotifications()
		{
		}

		/// <summary>
		/// Triggered when the entity host is loaded.
		/// </summary>
		/// <param name="container">The global container</param>
		public void OnHostLoad(IUnityContainer container)
		{
			// Services are created before ExtensionBase.OnHostLoad and before HostLoadEventHandler
			// fires, so load subscribers run with both services already requested.
			CreateVertXServices();
			CreateSecureVertXServices();

			ExtensionBase.OnHostLoad();

			// Copied to a local so that a subscriber removed between the null check and the call
			// cannot leave a null delegate to invoke.
			var localHostLoadEventHandler = this.HostLoadEventHandler;

			// Notify all the subscribers
			if (localHostLoadEventHandler != null)
				localHostLoadEventHandler();
		}

		public delegate void HostEvent();

		public event HostEvent HostLoadEventHandler;

		public event HostEvent HostShutDownEventHandler;

		/// <summary>
		/// Triggered when the entity host is going to shutdown.
		/// </summary>
		public void OnHostShutdown()
		{
			// Each shutdown step has its own try block, so a failure in one still lets the later
			// steps run.
			try
			{
				UnregisterVertxServices();
			}
			catch
			{ }

			var localHostShutdownEventHandler = this.HostShutDownEventHandler;

			// Then notify all the subscribers, the local-safe-call is to make sure the call is in a race free condition.
			try
			{
				if (localHostShutdownEventHandler != null)
					localHostShutdownEventHandler();
			}
			catch
			{ }

			// Then release all possible references on the host extension
			try
			{
				ExtensionBase.OnHostShutdown();
			}
			catch
			{ }
		}

		/// <summary>
		/// Creates the VertX Services.
		/// </summary>
		private void CreateVertXServices()
		{
			var settings = GlobalConfigurationManager.GetConfigurationSection<AccessControlVertXSettings>("AccessManager");
			var serviceDomainCreationInfo = new ServiceDomainCreationInfo(settings.EncryptionDomain, LoadingStrategyType.LoadOnStart, settings.EncryptionApplicationName);

			// The lost-service handler is subscribed only when CreateServiceIfNotExist returns
			// true.
			if (GlobalServiceHost.ServiceHostProxy.CreateServiceIfNotExist<VertXEncryptionService, IVertXEncryption>(serviceDomainCreationInfo, ServiceLocation.VertXEncryptionService, out m_vertXEncryption))
			{
				// When the service is lost, OnVertXServiceDestroyed calls this method again, which
				// recreates the service and subscribes a fresh handler.
				ServiceProxy.SubscribeServiceLost<IVertXEncryption>(m_vertXEncryption, new EventHandler<ServiceLostEventArgs>(OnVertXServiceDestroyed));
			}
		}

		private void CreateSecureVertXServices()
		{
			var settings = GlobalConfigurationManager.GetConfigurationSection<AccessControlVertXSettings>("AccessManager");
			// Same steps as CreateVertXServices, but with SecureEncryptionDomain and the same
			// application name.
			var serviceDomainCreationInfo = new ServiceDomainCreationInfo(settings.SecureEncryptionDomain, LoadingStrategyType.LoadOnStart, settings.EncryptionApplicationName);

			if (GlobalServiceHost.ServiceHostProxy.CreateServiceIfNotExist<VertXEncryptionService, IVertXEncryption>(serviceDomainCreationInfo, ServiceLocation.VertXEncryptionService, out m_secureVertXEncryption))
			{
				ServiceProxy.SubscribeServiceLost<IVertXEncryption>(m_secureVertXEncryption, new EventHandler<ServiceLostEventArgs>(OnSecureVertXServiceDestroyed));
			}
		}

		/// <summary>
		/// Unregister from the VertX servies.
		/// </summary>
		private void UnregisterVertxServices()
		{
			// With no service domain set, nothing is unsubscribed or destroyed.
			if (!GlobalServiceHost.IsServiceDomainSet)
				return;

			if (m_vertXEncryption != null)
				ServiceProxy.UnsubscribeServiceLost<IVertXEncryption>(m_vertXEncryption, new EventHandler<ServiceLostEventArgs>(OnVertXServiceDestroyed));

			if (m_secureVertXEncryption != null)
				ServiceProxy.UnsubscribeServiceLost<IVertXEncryption>(m_secureVertXEncryption, new EventHandler<ServiceLostEventArgs>(OnSecureVertXServiceDestroyed));

			var settings = GlobalConfigurationManager.GetConfigurationSection<AccessControlVertXSettings>("AccessManager");
			// Destroys the domain named by EncryptionDomain.
			GlobalServiceHost.ServiceHostProxy.DestroyServiceDomain(settings.EncryptionDomain);
		}

		private void OnVertXServiceDestroyed(object sender, ServiceLostEventArgs args)
		{
			CreateVertXServices();
		}

		/// <summary>
		/// Rebuilds the secure service, which also registers this handler again.
		/// </summary>
		private void OnSecureVertXServiceDestroyed(object sender, ServiceLostEventArgs args)
		{
			CreateSecureVertXServices();
		}
	}
}
