namespace Lantedor.Sdk.Scripting.Interfaces.Attributes
{
    using System;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Execution parameters for <see cref="Macro"/> instances.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MacroParametersAttribute : Attribute
    {
        /// <summary>
        /// Determines if the script is a daemon (keeps running after the Execute method is completed).
        /// </summary>
        public bool KeepRunningAfterExecute
        {
            get => m_keepRunningAfterExecute;
            set => ThrowIfReadOnly(() => m_keepRunningAfterExecute = value);
        }

        /// <summary>
        /// Defines the macro group for the macro.
        /// </summary>
        public string MacroGroup
        {
            get => m_macroGroup;
            set => ThrowIfReadOnly(() => m_macroGroup = value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance request admin rights.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [request admin rights]; otherwise, <c>false</c>.
        /// </value>
        public bool RequestAdminRights
        {
            get => m_requestAdminRights;
            set => ThrowIfReadOnly(() => m_requestAdminRights = value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance should run in 64 bit.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [run64 bit]; otherwise, <c>false</c>.
        /// </value>
        public bool Run64Bit
        {
            get => m_run64Bit;
            set => ThrowIfReadOnly(() => m_run64Bit = value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance single instance or multiple
        /// instance; Default: false.
        /// </summary>
        public bool SingleInstance
        {
            get => m_singleInstance;
            set => ThrowIfReadOnly(() => m_singleInstance = value);
        }

        /// <summary>
        /// Creates a <see cref="MacroParametersAttribute"/> from a macro type.
        /// </summary>
        /// <param name="macroType">Macro type</param>
        /// <returns>
        /// A new instance of the corresponding <see cref="MacroParametersAttribute"/>, or null if the given type is not derived by <see cref="MacroParametersAttribute"/>.
        /// </returns>
        public static MacroParametersAttribute Create(Type macroType)
        {
            // The match uses the full type name instead of the type identity, so it still finds
            // the attribute when the macro type was loaded against another copy of this assembly.
            // The obsolete subclass has a different name and is not matched here.
            var customAttributeData = macroType.GetCustomAttributesData()
                .FirstOrDefault(attr => attr.AttributeType.FullName == typeof(MacroParametersAttribute).FullName);

            // A type without the attribute gives null rather than defaults, unlike the Macro
            // constructor.
            return customAttributeData == null ? null : Create(customAttributeData);
        }

        /// <summary>
        /// Creates a <see cref="MacroParametersAttribute"/> from a <see cref="CustomAttributeData"/> instance.
        /// </summary>
        /// <param name="customAttributeData">Custom attribute data.</param>
        /// <returns>A new instance of the corresponding <see cref="MacroParametersAttribute"/>.</returns>
        public static MacroParametersAttribute Create(CustomAttributeData customAttributeData)
        {
            var attribute = new MacroParametersAttribute();
            // The check covers both a null and an empty argument list. Either way the defaults are
            // returned unchanged.
            if (customAttributeData.NamedArguments?.Any() != true)
            {
                return attribute;
            }

            customAttributeData
                .NamedArguments
                .ToList()
                .ForEach(x =>
                {
                    // Members with unknown names are skipped silently. Values go through Convert,
                    // so a null boolean becomes false and a null group becomes null.
                    switch (x.MemberName)
                    {
                        case nameof(attribute.SingleInstance):
                            attribute.SingleInstance = Convert.ToBoolean(x.TypedValue.Value);
                            break;

                        case nameof(attribute.Run64Bit):
                            attribute.Run64Bit = Convert.ToBoolean(x.TypedValue.Value);
                            break;

                        case nameof(MacroGroup):
                            attribute.MacroGroup = Convert.ToString(x.TypedValue.Value);
                            break;

                        case nameof(attribute.RequestAdminRights):
                            attribute.RequestAdminRights = Convert.ToBoolean(x.TypedValue.Value);
                            break;

                        case nameof(attribute.KeepRunningAfterExecute):
                            attribute.KeepRunningAfterExecute = Convert.ToBoolean(x.TypedValue.Value);
                            break;
                    }
                });

            // The result is left writable, so the caller decides whether to call MakeReadOnly.
            return attribute;
        }

        /// <summary>
        /// Makes this object Read-Only. Once this method has been called, every property set will
        /// throw a <see cref="InvalidOperationException"/>.
        /// </summary>
        public void MakeReadOnly()
        {
            // The lock is one-way, since nothing resets the flag.
            m_isReadOnly = true;
        }

        /// <summary>
        /// Every setter routes its write through here, so after MakeReadOnly no field can change,
        /// even when the same value is assigned again.
        /// </summary>
        private void ThrowIfReadOnly(Action action)
        {
            if (m_isReadOnly)
                throw new InvalidOperationException("This object is Read-Only");

            action.Invoke();
        }

        #region Fields

        private bool m_isReadOnly;
        private bool m_keepRunningAfterExecute;
        private string m_macroGroup;
        private bool m_requestAdminRights;
        private bool m_run64Bit;
        private bool m_singleInstance;

        #endregion Fields
    }
}
