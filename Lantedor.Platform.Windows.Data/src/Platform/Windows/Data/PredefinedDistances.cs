using Lantedor.Diagnostics.Logging.Core;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Workspace;
using Lantedor.Workspace.Options;
using System.Collections.Generic;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Data
{
    /// <summary>
    /// Preset distance choices for the user, in feet and miles or in meters and kilometers,
    /// following the workspace's measurement system.
    /// </summary>
    public static class PredefinedDistances
    {
        #region Fields
        private static readonly Distance DefaultImperial = Distance.FromFeet(1000);
        private static readonly Distance DefaultMetric = Distance.FromMeters(250);
        /// <summary>
        /// Stays null until Initialize runs, and MeasurementSystem then falls back to
        /// MeasurementSystem.System.
        /// </summary>
        private static IWorkspace s_workspace;
        /// <summary>
        /// Both lists are returned directly by GetValues, so callers share one instance and any
        /// change they make is seen by everyone.
        /// </summary>
        private static readonly List<Distance> s_imperialDistances = new List<Distance>();
        private static readonly List<Distance> s_metricDistances = new List<Distance>();
        #endregion

        #region Properties
        /// <summary>
        /// Gets the measurement system, which comes from the loaded settings or the default ones.
        /// </summary>
        public static MeasurementSystem MeasurementSystem
        {
            // Read on every call, so a change to the Visuals options takes effect without calling
            // Initialize again.
            get
            {
                MeasurementSystem measurementSystem = MeasurementSystem.System;

                // Null when no workspace has been given; the stored setting is used only when it
                // really is a MeasurementSystem value.
                IOptionsExtension visualsOptions = s_workspace?.Options[nameof(Visuals)];
                if (visualsOptions is not null
                    && visualsOptions[nameof(MeasurementSystem)] is MeasurementSystem visualsMeasurementSystem)
                {
                    measurementSystem = visualsMeasurementSystem;
                }

                return measurementSystem;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes the <see cref="PredefinedDistances"/> class.
        /// </summary>
        static PredefinedDistances()
        {
            // Sorted from shortest to longest; DefaultImperial is inserted as the same instance so
            // the default can be found in the list.
            s_imperialDistances.Add(Distance.FromFeet(500));
            s_imperialDistances.Add(DefaultImperial);
            s_imperialDistances.Add(Distance.FromFeet(1500));
            s_imperialDistances.Add(Distance.FromFeet(2000));
            s_imperialDistances.Add(Distance.FromFeet(2500));
            s_imperialDistances.Add(Distance.FromFeet(3000));
            s_imperialDistances.Add(Distance.FromFeet(3500));
            s_imperialDistances.Add(Distance.FromFeet(4000));
            s_imperialDistances.Add(Distance.FromFeet(4500));
            // One statute mile is 5280 ft, so the list goes on from 4500 ft to 1 mile without a
            // gap of 500 ft.
            s_imperialDistances.Add(Distance.FromStatuteMiles(1));
            s_imperialDistances.Add(Distance.FromStatuteMiles(2));

            // Same rule as the imperial list: ascending order, with DefaultMetric shared as the
            // same instance.
            s_metricDistances.Add(Distance.FromMeters(100));
            s_metricDistances.Add(DefaultMetric);
            s_metricDistances.Add(Distance.FromMeters(500));
            s_metricDistances.Add(Distance.FromMeters(750));
            s_metricDistances.Add(Distance.FromKilometers(1));
            s_metricDistances.Add(Distance.FromKilometers(1.5));
            s_metricDistances.Add(Distance.FromKilometers(2));
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Initializes the <see cref="PredefinedDistances"/> class.
        /// </summary>
        public static void Initialize(IWorkspace workspace)
        {
            // Can be called again to swap the workspace; passing null restores the system
            // measurement system.
            s_workspace = workspace;
        }

        /// <summary>
        /// Gets the default distance value, which is 1000 Feet or 250 Meters.
        /// </summary>
        /// <returns>The default distance value.</returns>
        public static Distance GetDefaultValue()
        {
            return GetDefaultValue(MeasurementSystem);
        }

        /// <summary>
        /// Gets the default distance value.
        /// </summary>
        /// <param name="measurementSystem">The measurement system.</param>
        /// <returns>The default distance value.</returns>
        public static Distance GetDefaultValue(MeasurementSystem measurementSystem)
        {
            // Anything other than Imperial, System included, gives the metric default.
            if (measurementSystem == MeasurementSystem.Imperial)
            {
                return DefaultImperial;
            }

            return DefaultMetric;
        }

        /// <summary>
        /// Gets the list of distance values.
        /// </summary>
        /// <returns>The list of distance values.</returns>
        public static IList<Distance> GetValues()
        {
            return GetValues(MeasurementSystem);
        }

        /// <summary>
        /// Gets the list of distance values.
        /// </summary>
        /// <param name="measurementSystem">The measurement system.</param>
        /// <returns>The list of distance values.</returns>
        public static IList<Distance> GetValues(MeasurementSystem measurementSystem)
        {
            // Same rule as GetDefaultValue: only Imperial selects feet and miles.
            if (measurementSystem == MeasurementSystem.Imperial)
            {
                return s_imperialDistances;
            }

            return s_metricDistances;
        }
        #endregion
    }
}
