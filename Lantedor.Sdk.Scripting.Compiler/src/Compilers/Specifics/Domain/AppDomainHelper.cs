using System;
using Lantedor.Reflection;
using Lantedor.Sdk.Scripting.Compiler.Compilers.Managers;
using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Domain
{
    /// <summary>
    /// Interface for the AppDomain helper
    /// </summary>
    interface IAppDomainHelper
    {
        /// <summary>
        /// Loads a new AppDomain, execute the input callback with a DomainCompiler as parameter, and uunloads the newly
        /// created AppDomain.
        /// </summary>
        /// <typeparam name="T"> The return type of the input callback. </typeparam>
        /// <param name="callback"> The input callback to execute. </param>
        /// <returns> Returns result of the callback method. </returns>
        T ExecuteInTemporaryDomain<T>(Func<IDomainCompiler, T> callback);
    }

    /// <summary>
    /// Helper class for app domain manipulation.
    /// </summary>
    class AppDomainHelper : IAppDomainHelper
    {
        const string BaseAppDomainName = "MacroDiscoveryDomain_";

        public T ExecuteInTemporaryDomain<T>(Func<IDomainCompiler, T> callback)
        {
            // The name is the prefix plus eight hex digits taken from a new Guid's hash, for
            // example MacroDiscoveryDomain_1A2B3C4D.
            var randomIdentifier = $"{BaseAppDomainName}{Guid.NewGuid().GetHashCode():X8}";
            // The application base is the SDK folder, so the new domain resolves the SDK
            // assemblies, including the one that holds DomainCompiler, from there.
            AppDomain domain = AppDomain.CreateDomain(randomIdentifier, null, new AppDomainSetup
            {
                ApplicationBase = MacroReferenceManager.Instance.SdkFolderLocation
            });

            try
            {
                // DomainCompiler is created inside the new domain, and the caller works with the
                // unwrapped object. The callback result is returned before the domain is unloaded,
                // so it must not still depend on objects living in that domain.
                var domainInterface = (DomainCompiler)domain.CreateInstanceAndUnwrap(
                    typeof(DomainCompiler).Assembly.FullName,
                    ReflectionUtils.GetFullName(typeof(DomainCompiler)));
                return callback.Invoke(domainInterface);
            }
            finally
            {
                try
                {
                    // The domain is unloaded on every path, including when the callback throws, so
                    // the compiled assembly does not stay loaded in this process.
                    AppDomain.Unload(domain);
                }
                catch
                {
                    //Unloading notification use an async method (BeginEndInvoke), there is an issue where the thread is terminated on
                    //AppDomain,UnloadCallback on AppDomain.Unload.
                }
            }
        }
    }
}
