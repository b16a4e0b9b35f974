namespace Lantedor.Synergis.Windows.Data
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

    /// <summary>
    /// A multi-value converter that has access to the datastore proxy.
    /// </summary>
	public class ProxyMultiConverter : IMultiValueConverter
	{
        /// <summary>
        /// Gets or sets the proxy.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProxyMultiConverter"/> class.
        /// </summary>
        public ProxyMultiConverter()
		{
		}

        /// <summary>
        /// Initializes the converter with the given datastore proxy.
        /// </summary>
        /// <param name="proxy">The datastore proxy to use</param>
        public void Initialize(IDatastoreProxy proxy)
        {
            // Null is accepted, and Proxy stays null until Initialize is called.
            Proxy = proxy;
        }

        /// <summary>
        /// Performs a conversion from view model to view components.
        /// </summary>
        /// <param name="values">The values of the components.</param>
        /// <param name="targetType">The parameter is not used.</param>
        /// <param name="parameter">The parameter is not used.</param>
        /// <param name="culture">The culture to use when converting the properties of the value or C# converter.</param>
        /// <returns>The converted properties.</returns>
        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The base returns null; derived converters supply the real conversion.
            return null;
        }

        /// <summary>
        /// Performs a conversion from view components to view model.
        /// </summary>
        /// <param name="value">The value of the view components.</param>
        /// <param name="targetTypes">The parameter is not used.</param>
        /// <param name="parameter">The parameter is not used.</param>
        /// <param name="culture">The culture to use when converting the properties of the value or C# converter.</param>
        /// <returns>The converted properties.</returns>
        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Multi-bindings using this base must be one-way unless a subclass overrides it.
            throw new NotSupportedException("ConvertBack not supported");
        }
	}
}
