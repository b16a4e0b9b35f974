using System;

namespace TelroTo.Common.Annotations
{
    /// <summary>
    ///   Indicates that the function supports formatting similar to the behavior of <see cref="System.String.Format(string, object[])"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, 
        AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="StringFormatMethodAttribute"/> class.
        /// </summary>
        /// <param name="formatParameterName">Specifies which parameter of an annotated method should be treated as the format-string</param>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            // The name is stored as given and never checked against the parameters of the
            // annotated method, so renaming that parameter must be matched in the attribute
            // argument. Only one of these is allowed per member, and it is inherited.
            FormatParameterName = formatParameterName;
        }
        
        /// <summary>
        ///   Gets the format parameter name.
        /// </summary>
        public string FormatParameterName { get; private set; }
    }

    /// <summary>
    ///   Indicates that the marked parameter receives the name of a parameter of the calling method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
    }

    /// <summary>
    ///   Indicates that the marked parameter is localization-aware synonym of string parameter type.
    /// IDEA provides intellisense actions for XML files and resources files (.resx files)
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="LocalizationRequiredAttribute"/> class.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="LocalizationRequiredAttribute"/> class.
        /// </summary>
        /// <param name="required">
        ///   <c>true</c> if string is required to be localized; otherwise, <c>false</c>.
        /// </param>
        public LocalizationRequiredAttribute(bool required)
        {
            // The parameterless constructor chains here with true, so a bare
            // [LocalizationRequired] means localization is required; pass false to mark strings
            // that must stay unlocalized. It may target any element, but only once per element.
            Required = required;
        }
        
        /// <summary>
        ///   Gets a value indicating whether a string is required to be localized.
        /// </summary>
        public bool Required { get; private set; }
    }

    /// <summary>
    ///   Indicates that a certain type extends another type
    /// </summary>
    /// <example><code>public class MyComponent : IComponent</code></example>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true),
     BaseTypeRequired(typeof(Attribute))]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="BaseTypeRequiredAttribute"/> class.
        /// </summary>
        /// <param name="baseType">Specifies which type is required</param>
        public BaseTypeRequiredAttribute([NotNull] Type baseType)
        {
            // Stored without a null check. This attribute is itself marked as requiring Attribute
            // as a base, so it is meant for attribute classes, and several can be stacked on one
            // class to require more than one base type.
            BaseType = baseType;
        }
        
        /// <summary>
        /// Gets the type of the base.
        /// </summary>
        [NotNull]
        public Type BaseType { get; private set; }
    }

    /// <summary>
    ///   Tells code analysis engine if the parameter is completely handled when the invoked method is on stack.<br/>
    /// If the parameter is delagate, indicates that delegate is executed while the method is executed.<br/>
    /// If the parameter is enumerable, indicates that it is enumerated while the method is executed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
    public sealed class InstantHandleAttribute : Attribute
    {
    }

    /// <summary>
    /// Indicates that the method doesn't perform any observable operations and 
    /// can be safely omitted if it's result is not used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public sealed class PureAttribute : Attribute
    {
    }
}
