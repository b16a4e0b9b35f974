/*
 * Instantiates an extension's client class by reflection and checks that it is the requested
 * extension type before giving it its friendly name.
 */
using System;
using Lantedor.Media.MediaExtensions;
using Lantedor.Sdk.Media.Extension.Contract;

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// Creates an extension's client class through its public parameterless constructor.
    /// </summary>
    internal sealed class ExtensionFactory : IExtensionFactory
    {
        /// <summary>
        /// Holds no state, so one shared instance serves every session.
        /// </summary>
        public static ExtensionFactory Instance { get; } = new ExtensionFactory();

        public TMediaExtension Create<TMediaExtension>(IExtensionContract contract, Type classType, string friendlyName)
            where TMediaExtension : class, IMediaExtension
        {
            Guard.ArgumentNotNull(contract, nameof(contract));
            Guard.ArgumentNotNull(classType, nameof(classType));

            // CreateInstance needs a public parameterless constructor; an object that is not a
            // TMediaExtension is rejected with a MediaExtensionException naming the class and the
            // contract.
            if (!(Activator.CreateInstance(classType) is TMediaExtension extension))
            {
                throw new MediaExtensionException($"{classType.FullName} of the contract {contract.GetType().FullName} is no {typeof(TMediaExtension).Name}.");
            }

            extension.FriendlyName = friendlyName;
            return extension;
        }
    }
}
