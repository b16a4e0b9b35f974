using System;

namespace Lantedor.Synergis.Windows.Data.Remoting
{
    /// <summary>
    /// A property routed from a view model. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RemotePropertyAttribute : Attribute
    {
        /// <summary>
        /// Unique Id for this property on the server and client side.
        /// For ViewModel to register it, ViewModelBase._properties (ReadOnlyDictionary|ReadWriteDictionary) must contain a value remapping the Id back to the property.
        /// 
        /// Refer to the dictionaries initializer for constructor parameters.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Class used to serialize this property to and from a stream.
        /// null means the default serializer based on type.
        /// </summary>
        public Type Converter { get; private set; }

        /// <summary>
        /// Timespan between two reports of this property. If a report occurs earlier, it will be bundled and sent when the threshold is attained.
        /// </summary>
        public TimeSpan Threshold { get; private set; }

        /// <summary>
        /// Initializes a new instance of an attribute that marks this property as remote.
        /// The property can only be accessed on the client side.
        /// </summary>
        /// <param name="id">Identifier associated with this property.</param>
        public RemotePropertyAttribute(string id)
            : this(id, null, 0.0)
        {
        }

        /// <summary>
        /// Initializes a new instance of an attribute that marks this property as remote and sets it default converter.
        /// </summary>
        /// <param name="id">Identifier associated with this property.</param>
        /// <param name="converterType">The type of the converter to use to serialize this property. 
        /// By default, will serialize based on the type of the property.</param>
        public RemotePropertyAttribute(string id, Type converterType)
            : this(id, converterType, 0.0)
        {
        }

        /// <summary>
        /// Initializes a new instance of an attribute that marks this property as remote and sets its rate.
        /// </summary>
        /// <param name="id">Identifier associated with this property.</param>
        /// <param name="converter">Serializer used to send this value to the server</param>
        /// <param name="threshold">Refresh time between two reports of this property.</param>
        public RemotePropertyAttribute(string id, Type converter, double threshold)
        {
            // The id must be a parseable Guid string; any other string fails at attribute
            // construction, when the attribute is first read through reflection.
            Guid guid;
            if(!Guid.TryParse(id, out guid))
                throw new ArgumentException("id");
            this.Id = guid;
            this.Converter = converter;
            // The threshold is taken in milliseconds, so 250.0 gives a TimeSpan of a quarter
            // second, and the default 0.0 gives a zero threshold.
            this.Threshold = TimeSpan.FromMilliseconds(threshold);
        }
    }

    /// <summary>
    /// A method routed from a view model. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RemoteCommandAttribute : Attribute
    {
        /// <summary>
        /// Unique Id for this property on the server and client side.
        /// For ViewModel to register it, ViewModelBase._properties (ReadOnlyDictionary|ReadWriteDictionary) must contain a value remapping the Id back to the property.
        ///
        /// Refer to the dictionaries initializer for constructor parameters.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// True to ignore component modification. 
        /// </summary>
        public bool IgnoreModifications { get; private set; }

        /// <summary>
        /// Class used to serialize this property to and from a stream.
        /// null means the default serializer based on type.
        /// </summary>
        public Type Converter { get; private set; }

        /// <summary>
        /// Initializes a new instance of an attribute that marks this method as remote.
        /// The method can only be accessed on the client side.
        /// </summary>
        /// <param name="id">Identifier associated with this property.</param>
        public RemoteCommandAttribute(string id)
            : this(id, false, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of an attribute that marks this method as remote.
        /// The method can only be accessed on the client side.
        /// </summary>
        /// <param name="id">Identifier associated with this property.</param>
        /// <param name="ignoreModifications">True to ignore modification made to the argument objects.</param>
        /// <param name="paramConverter">An optional class to serialize and deserialize the incoming argument object.</param>
        public RemoteCommandAttribute(string id, bool ignoreModifications, Type paramConverter)
        {
            // The same Guid rule applies to commands: an unparseable id throws ArgumentException
            // when the attribute is read.
            Guid guid;
            if(!Guid.TryParse(id, out guid))
                throw new ArgumentException("id");
            this.Id = guid;
            this.IgnoreModifications = ignoreModifications;
            this.Converter = paramConverter;
        }
    }
}
