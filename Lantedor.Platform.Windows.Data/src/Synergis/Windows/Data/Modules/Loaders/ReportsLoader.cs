/*
 * Loads report types straight from a list of types. For each type it builds a ReportDescriptor,
 * registers it with ReportsProvider and, where applicable, adds a workspace task extension. A
 * report is skipped when any feature attribute names unavailable features, when any associated
 * feature flag is disabled, or when the configuration is remote and the report is not remotely
 * available. Three dictionaries keyed by report type record what was registered, and unloading
 * walks them to undo each registration and dispose what was created. After each load pass, every
 * recorded descriptor is passed to TaskProvider as a task sub-type keyed by its identifier.
 */
using System;
using System.Collections.Generic;

using Lantedor.Epsilon.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Synergis.Reporting;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Workspace;
using Lantedor.Workspace.Tasks;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// The loader used to load dynamically reports.
    /// </summary>
    public class ReportsLoader : Loader
    {
        /// <inheritdoc />
        public override int Priority
        {
            get { return 1500; }
        }

        /// <inheritdoc />
        public override Type SupportedType
        {
            get { return typeof(IReport); }
        }

        /// <summary>
        /// Descriptors registered with ReportsProvider, keyed by report type.
        /// </summary>
        private readonly IDictionary<Type, ReportDescriptor> m_reportDescriptors = new Dictionary<Type, ReportDescriptor>();
        /// <summary>
        /// The same descriptors held as task descriptors, used for task sub-type registration and
        /// unregistration.
        /// </summary>
        private readonly IDictionary<Type, ITaskDescriptor> m_reportSubTypes = new Dictionary<Type, ITaskDescriptor>();
        /// <summary>
        /// Task extensions added to the workspace, present only for reports that passed the
        /// validity, application and ShowInClients checks.
        /// </summary>
        private readonly IDictionary<Type, ITaskExtension> m_taskExtensions = new Dictionary<Type, ITaskExtension>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        public ReportsLoader(IWorkspace workspace) : base(workspace)
        {
        }

        /// <inheritdoc/>
        public override Boolean Load(IList<Type> typesToLoad)
        {
            var result = false;

            foreach (Type type in typesToLoad)
            {
                // A failure is traced for its type and does not stop the loop. Loading a type that
                // is already in the dictionaries throws on Add and lands here; an exception
                // partway through keeps any entries already added for that type.
                try
                {
                    // Create the report descriptor
                    var descriptor = new ReportDescriptor(type);
                    descriptor.Initialize();

                    // Check the feature attributes
                    bool featureCanBeLoaded = true;
                    // Every feature attribute must be available; the first unavailable one ends
                    // the check.
                    foreach (FeatureAvailabilityAttribute featureAttribute in descriptor.FeatureAttributes)
                    {
                        if (FeatureAvailabilityManager.Instance.IsAvailable(featureAttribute.Features) == false)
                        {
                            featureCanBeLoaded = false;
                            break;
                        }
                    }

                    if (featureCanBeLoaded)
                    {
                        // Feature flags are checked only after the features pass, and the same
                        // rule applies: all must be enabled.
                        bool allFeatureFlagIsEnable = true;
                        // Check the feature flag attribute too
                        foreach (Lantedor.FeatureManagement.AssociatedFeatureFlagAttribute featureFlagAttribute in descriptor.AssociatedFeatureFlagAttributes)
                        {
                            if (FeatureAvailabilityManager.Instance.IsFeatureFlagEnabled(featureFlagAttribute) == false)
                            {
                                allFeatureFlagIsEnable = false;
                                break;
                            }
                        }
                        if (allFeatureFlagIsEnable)
                        {
                            // Check if the report is accessible in by a config.
                            if (!IsRemoteConfig || descriptor.RemotelyAvailable)
                            {
                                // The report is recorded and registered with ReportsProvider
                                // before the task extension decision, so it is registered even
                                // when no extension is added.
                                m_reportDescriptors.Add(type, descriptor);
                                ReportsProvider.RegisterReport(descriptor);

                                // All sub types are registered
                                m_reportSubTypes.Add(type, descriptor);

                                // Only a valid descriptor that lists the workspace's application
                                // type gets a task extension.
                                if (descriptor.IsValid && descriptor.SupportedApplications.Contains(Workspace.ApplicationType))
                                {
                                    // Activator creates the configuration type through its
                                    // parameterless constructor. If the object does not implement
                                    // IReportConfiguration, the as cast yields null, and the
                                    // report is still shown.
                                    var reportConfigurationInstance = Activator.CreateInstance(descriptor.ReportConfigurationAttribute.ReportConfigurationType) as IReportConfiguration;
                                    if (reportConfigurationInstance == null || reportConfigurationInstance.ShowInClients)
                                    {
                                        var taskExtension = new Epsilon.ModuleReport.Tasks.ReportTaskExtension(descriptor);
                                        m_taskExtensions.Add(type, taskExtension);

                                        Workspace.TaskExtensions.Add(taskExtension);
                                    }
                                }
                            }
                        }
                    }
                        
                    // result becomes true once any type completes without an exception, even one
                    // the filters skipped. Example: one type that throws plus one rejected by a
                    // disabled flag still returns true.
                    result = true;
                }
                catch (Exception exception)
                {
                    TraceLoadingError(type, exception);
                }
            }

            // Built from every entry in m_reportSubTypes, so sub-types from earlier Load calls are
            // passed again along with new ones.
            var subTypeDictionary = new Dictionary<Guid, ITaskDescriptor>();
            foreach (var subType in m_reportSubTypes.Values)
            {
                subTypeDictionary.Add(subType.Identifier, subType);
            }
            TaskProvider.RegisterSubTypes(subTypeDictionary);

            return result;
        }

        /// <inheritdoc/>
        public override Boolean Unload()
        {
            // Collects the keys of all three dictionaries without duplicates and hands them to
            // Unload(IList).
            var types = new List<Type>();

            foreach (var descriptor in m_reportDescriptors)
            {
                types.Add(descriptor.Key);
            }

            foreach (var extension in m_taskExtensions)
            {
                if (!types.Contains(extension.Key))
                {
                    types.Add(extension.Key);
                }
            }

            foreach (var subtype in m_reportSubTypes)
            {
                if (!types.Contains(subtype.Key))
                {
                    types.Add(subtype.Key);
                }
            }

            return Unload(types);
        }

        /// <inheritdoc/>
        public override Boolean Unload(IList<Type> typesToUnload)
        {
            bool result = false;

            // Each kind of registration is undone in its own try block, so one failure does not
            // block the others for the same type; result is true if any removal succeeded.
            foreach (var type in typesToUnload)
            {
                ReportDescriptor descriptor;
                if (m_reportDescriptors.TryGetValue(type, out descriptor))
                {
                    try
                    {
                        // The dictionary entry is removed only after the provider call succeeds,
                        // so a failed unregister keeps the entry for a later attempt.
                        ReportsProvider.UnregisterReport(descriptor);
                        m_reportDescriptors.Remove(type);
                        result = true;
                    }
                    catch (Exception exception)
                    {
                        TraceUnloadingError(type, exception);
                    }
                }

                ITaskExtension extension;
                if (m_taskExtensions.TryGetValue(type, out extension))
                {
                    try
                    {
                        // The extension is removed from the workspace by its Id first, then
                        // dropped from the dictionary and disposed.
                        Workspace.TaskExtensions.Remove(extension.Id);
                        m_taskExtensions.Remove(type);
                        extension.Dispose();
                        result = true;
                    }
                    catch (Exception exception)
                    {
                        TraceUnloadingError(type, exception);
                    }
                }

                ITaskDescriptor subType;
                if (m_reportSubTypes.TryGetValue(type, out subType))
                {
                    try
                    {
                        // The sub-type is unregistered through a one-entry dictionary keyed by
                        // Identifier, the same shape used to register it.
                        TaskProvider.UnregisterSubTypes(new Dictionary<Guid, ITaskDescriptor>
                       {
                           {subType.Identifier, subType}
                       });
                        m_reportSubTypes.Remove(type);

                        // Disposed only when the descriptor implements IDisposable.
                        var disposable = subType as IDisposable;
                        disposable?.Dispose();

                        result = true;
                    }
                    catch (Exception exception)
                    {
                        TraceUnloadingError(type, exception);
                    }
                }
            }

            return result;
        }
    }
}
