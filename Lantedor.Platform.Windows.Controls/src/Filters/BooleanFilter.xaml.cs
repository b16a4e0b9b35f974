using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Lantedor.Platform.Configuration;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Interaction logic for BooleanFilter.xaml
    /// </summary>
    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    public partial class BooleanFilter : FilterBase
    {
        #region Constructors

        /// <summary>
        /// Filter holding a single yes/no criterion; it starts at true, and Reset and RefreshValue
        /// both put it back to true.
        /// </summary>
        public BooleanFilter()
        {
            InitializeComponent();
        }

        #endregion // Constructors

        #region Public Functions

        /// <summary>
        /// Resets the control.
        /// </summary>
        public override void Reset()
        {
            // A new BooleanCriteria instance is assigned rather than the current one being
            // changed, so Value always receives a fresh object.
            Value = new BooleanCriteria(true);
        }

        /// <summary>
        /// Resets the value to the inital state.
        /// </summary>
        protected override void RefreshValue()
        {
            // The base refresh runs first so the true assigned on the next line is the value left
            // in place.
            base.RefreshValue();
            Value = new BooleanCriteria(true);
        }

        /// <summary>
        /// Sets the parameters of the control based on a list of objects.
        /// </summary>
        /// <param name="objParams">List of parameters</param>
        public override void SetParameters(params object[] objParams)
        {
            // An empty array is accepted and ignored. Only a null list is refused.
            if (objParams == null)
            {
                throw new ArgumentNullException();
            }
        }

        #endregion // Public Functions
    }
}
