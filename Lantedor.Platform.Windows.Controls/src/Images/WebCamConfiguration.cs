namespace Lantedor.Platform.Windows.Controls.Images
{
	using Lantedor.Configuration;

	/// <summary>
	/// Represents the configuration for the Web Cam.
	/// </summary>
	[ConfigurationClass(DefaultName = "webCam")]
	public class WebCamConfiguration
	{
		#region Static Members

		/// <summary>
		/// Gets the current.
		/// </summary>
		/// <value>
		/// The current.
		/// </value>
		public static WebCamConfiguration Current
		{
			get;
			private set;
		}

		/// <summary>
		/// Initializes static members of the <see cref="WebCamConfiguration" /> class.
		/// </summary>
		static WebCamConfiguration()
		{
			// Read once, when the type is first used; later changes to the configuration file are
			// not picked up.
			Current = GlobalConfigurationManager.Instance.GetExeConfigurationSection<WebCamConfiguration>();
		}

		#endregion

		#region Instance Members

		/// <summary>
		/// Whether to use webcam optimization or not
		/// </summary>
		private bool m_useOptimization;

		/// <summary>
		/// Gets or sets whether the optimization should be used or not
		/// </summary>
		[ConfigurationProperty(Name = "useOptimization", DefaultValue = true)]
		public bool UseOptimization
		{
			get
			{
				return m_useOptimization;
			}
			set
			{
				m_useOptimization = value;
			}
		}
		#endregion
	}
}
