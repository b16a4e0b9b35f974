/*
 * Inspects a compiled macro assembly by loading it into the current AppDomain and reflecting over
 * it. It requires exactly one type assignable to IMacro, and rejects a parameterless Execute
 * marked as an async state machine. It reads SingleInstance from a temporary instance, then lets
 * MacroParametersAttribute override the run settings, and lists the publicly settable, supported
 * properties as execution parameters. Deriving from MarshalByRefObject lets the object be called
 * through a proxy from another AppDomain. Any exception inside Compile becomes an
 * UnhandledException status carrying the message.
 */
namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using Domain;
    using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Results;
    using Interfaces;
    using Interfaces.Attributes;
    using Interfaces.Compilation;
    using Results.Errors;
    using Results.Parameters;

    /// <summary>
    /// Compiles macro source code or production macro dll.
    /// </summary>
    internal class DomainCompiler : MarshalByRefObject, IDomainCompiler
    {
        /// <summary>
        /// Used when the localized resource lookup returns null or empty.
        /// </summary>
        private const string DefaultErrorMessage = "Macro Execute method can not be async void.";

        /// <summary>
        /// Compiles a macro.
        /// </summary>
        /// <returns>Details returned by the compilation.</returns>
        public IDomainDetails Compile(string pathToAssembly)
        {
            try
            {
                var domainDetails = new DomainDetails();

                // Find the class.
                var type = GetMacroTypes(pathToAssembly);

                if (!type.Any())
                {
                    return new DomainDetails
                    {
                        CompilationStatus = CompilationStatus.NoMacroFound
                    };
                }

                if (type.Count > 1)
                {
                    return new DomainDetails
                    {
                        CompilationStatus = CompilationStatus.MultipleMacroFound
                    };
                }

                var macroType = type.Single();

                // Only a public, parameterless Execute is found; if there is none, mainMethod is
                // null and the async test is skipped rather than failing.
                var mainMethod = macroType.GetMethod("Execute", Type.EmptyTypes);

                // The C# compiler marks methods declared async with AsyncStateMachineAttribute, so
                // its presence shows Execute was written as async.
                var compilerGeneratedAttributes = mainMethod?.GetCustomAttributesData().FirstOrDefault(a => a.AttributeType == typeof(AsyncStateMachineAttribute));

                if (compilerGeneratedAttributes != null)
                {
                    var errorMessage = Sentinel.Resources.TLanguage.GetString(14916);

                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessage = DefaultErrorMessage;
                    }

                    return new DomainDetails
                    {
                        CompilationStatus = CompilationStatus.UnsupportedMacro,
                        Errors = new List<IError>
                                 {
                                     ErrorFactory.CreateError(errorMessage)
                                 }
                    };
                }

                // This reloads the types and constructs the macro; a failure while constructing
                // gives null and only a warning, not a failed compilation.
                var singleInstance = GetSingleInstanceValue(pathToAssembly);

                if (singleInstance == null)
                {
                    domainDetails.Errors.Add(ErrorFactory.CreateWarning("Failed to get the default properties of the macro"));
                }

                domainDetails.SingleInstance = singleInstance ?? false;

                // When the attribute is present, its SingleInstance replaces the instance default
                // read above, even when that default came back null.
                var macroParameterAttribute = MacroParametersAttribute.Create(macroType);

                if (macroParameterAttribute != null)
                {
                    domainDetails.SingleInstance = macroParameterAttribute.SingleInstance;
                    domainDetails.Run64Bit = macroParameterAttribute.Run64Bit;
                    domainDetails.RequestAdminRights = macroParameterAttribute.RequestAdminRights;
                    domainDetails.MacroGroup = macroParameterAttribute.MacroGroup;
                }

                domainDetails.Parameters.AddRange(GetMacroParameters(macroType));
                domainDetails.CompilationStatus = CompilationStatus.Success;

                return domainDetails;
            }
            catch (Exception e)
            {
                // Covers, for example, a ReflectionTypeLoadException from GetTypes when a
                // dependency of the macro cannot be resolved.
                return new DomainDetails
                {
                    CompilationStatus = CompilationStatus.UnhandledException,
                    Exception = e.Message
                };
            }
        }

        /// <summary>
        /// Single throws unless exactly one macro type exists; Compile checks the count before
        /// reaching a caller of this method.
        /// </summary>
        private static Type GetMacroType(string assemblyPath)
        {
            return GetMacroTypes(assemblyPath).Single();
        }

        private static List<Type> GetMacroTypes(string assemblyPath)
        {
            var assembly = Assembly.LoadFrom(assemblyPath);

            // Any type assignable to IMacro counts, abstract classes included.
            return assembly.GetTypes().Where(x => typeof(IMacro).IsAssignableFrom(x)).ToList();
        }

        /// <summary>
        /// GetProperties returns only public properties; those with a non-public setter, the
        /// PermissionSet property, and types the factory does not support are all excluded.
        /// </summary>
        private List<IExecutionParameter> GetMacroParameters(Type macroType)
        {
            return macroType.GetProperties()
                            .Where(x => x.CanWrite && !"PermissionSet".Equals(x.Name))
                            .Where(x =>
                            {
                                var publicAccessor = x.GetSetMethod(true)?.IsPublic ?? false;
                                return publicAccessor && ExecutionParameterFactory.IsTypeSupported(x.PropertyType);
                            })
                            .ConvertAll(ExecutionParameterFactory.Create);
        }

        private bool? GetSingleInstanceValue(string assemblyPath)
        {
            // This sits outside the try, so a failure here reaches Compile's catch instead of
            // returning null.
            var type = GetMacroType(assemblyPath);

            try
            {
                // The static flag is cleared only while the instance is built and read, and the
                // finally block sets it to true whatever its value was before.
                Macro.InExecutionEnvironment = false;

                // The instance is disposed as soon as SingleInstance has been read.
                using var macro = (Macro)Activator.CreateInstance(type);

                return macro.SingleInstance;
            }
            catch
            {
                // ignore
                return null;
            }
            finally
            {
                Macro.InExecutionEnvironment = true;
            }
        }
    }
}
