/*
 * Collects the result of an add-entity wizard run as a list of AtomicOutcome entries and a list of
 * created-entity records. Succeeded reduces the outcome list to one flag. Each AtomicOutcome pairs
 * a Result with a display text and maps that Result to a small status icon. The constructors that
 * take a resource id look the text up through TLanguage.GetString and then chain to the matching
 * string constructor, so every instance ends up holding a resolved string. Both lists are created
 * empty with the object and are only reachable through the getters, so callers fill them in place.
 */
namespace Lantedor.Platform.Windows.Controls.Wizards
{
    using Lantedor.Sentinel.Common.Config.Define;
    using Lantedor.Sentinel.Resources;
    using System.Collections.Generic;
    using System.Windows.Media;

    /*=====================================================================
    ** Class AddEntityOutcome
    **
    ** Purpose: Container for the result of "Add" wizard portion.
    **
    =====================================================================*/
    public class AddEntityOutcome
    {
        #region Members
        /*=====================================================================
        ** Accessors
        =====================================================================*/

        /// <summary> List of outcomes. </summary>
        public List<AtomicOutcome> AtomicOutcomes
        {
            // Returns the same list instance on every read, with no setter, so outcomes added by
            // callers persist and are what Succeeded later inspects.
            get { return m_oAtomicOutcomes; }
        }

        /// <summary> Created entities. </summary>
        public List<AddEntityWizardStateMachineOutput.EntityCreationInfo> CreatedEntities
        {
            // Live list shared with callers; entries added here are read back by whoever consumes
            // the outcome, and clearing it empties the only copy this class holds.
            get { return m_oCreatedEntities; }
        }

        /// <summary> TRUE if everything succeeded, else FALSE. </summary>
        public bool Succeeded
        {
            get
            {
                // Recomputed on every read by scanning the list; an empty list yields true. For
                // example, outcomes Success then Warning give true, while Success then Failure
                // return false as soon as the Failure is reached.
                foreach (AtomicOutcome oOutcome in AtomicOutcomes)
                {
                    // Relies on Successful, so a Warning does not make the whole operation fail.
                    if (!oOutcome.Successful)
                        return false;
                }
                // Reached only when no outcome reported Failure, including when no outcomes were
                // recorded at all.
                return true;
            }
        }
        #endregion

        #region Private Members
        /*=====================================================================
        ** Private Members
        =====================================================================*/

        /// <summary> List of outcomes. </summary>
        private List<AtomicOutcome> m_oAtomicOutcomes = new List<AtomicOutcome>();

        /// <summary> Created entities. </summary>
        private List<AddEntityWizardStateMachineOutput.EntityCreationInfo> m_oCreatedEntities = new List<AddEntityWizardStateMachineOutput.EntityCreationInfo>();
        #endregion

        #region Embedded Class
        /// <summary> An outcome structure. </summary>
        public struct AtomicOutcome
        {
            /*=====================================================================
            ** Private Members
            =====================================================================*/

            private string m_strDescription;
            private Synergis.Common.Enumerations.Result m_eResult;

            /*=====================================================================
            ** Accessors
            =====================================================================*/
            /// <summary> Description of the outcome. </summary>
            public string Description
            {
                get { return m_strDescription; }
            }

            /// <summary> Success status. </summary>
            public Synergis.Common.Enumerations.Result Result
            {
                get { return m_eResult; }
            }

            public bool Successful
            {
                // Only Failure counts as unsuccessful; Success, Warning and any other Result value
                // all return true here.
                get { return m_eResult != Synergis.Common.Enumerations.Result.Failure; }
            }

            public ImageSource Icon
            {
                get
                {
                    // Chooses the icon from the stored Result, the same value that Successful
                    // compares against.
                    switch (Result)
                    {
                        case Synergis.Common.Enumerations.Result.Success:
                            return Sentinel.Resources.ImageProvider.GetImageSource(Sentinel.Common.Enumerations.Images.SmallImage.ActionOk);
                        case Synergis.Common.Enumerations.Result.Failure:
                            return Sentinel.Resources.ImageProvider.GetImageSource(Sentinel.Common.Enumerations.Images.SmallImage.ActionError);
                        case Synergis.Common.Enumerations.Result.Warning:
                            return Sentinel.Resources.ImageProvider.GetImageSource(Sentinel.Common.Enumerations.Images.SmallImage.ActionWarning);
                        default:
                            // Any Result other than Success, Failure or Warning yields no image,
                            // so a bound icon shows nothing.
                            return null;
                    }
                }
            }

            /*=====================================================================
            ** Constructor
            =====================================================================*/
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="fSuccessful">Success status.</param>
            /// <param name="nResourceId">Resource identifier.</param>
            public AtomicOutcome(bool fSuccessful, int nResourceId) : this(fSuccessful, TLanguage.GetString(nResourceId))
            { }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="fSuccessful">Success status.</param>
            /// <param name="strDescription">Description.</param>
            public AtomicOutcome(bool fSuccessful, string strDescription)
            {
                // The boolean constructors can only produce Success or Failure; a Warning outcome
                // requires one of the constructors that take a Result directly.
                m_eResult = fSuccessful ? Synergis.Common.Enumerations.Result.Success : Synergis.Common.Enumerations.Result.Failure;
                m_strDescription = strDescription;
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="eResult">Result.</param>
            /// <param name="nResourceId">Resource identifier.</param>
            public AtomicOutcome(Synergis.Common.Enumerations.Result eResult, int nResourceId) : this(eResult, TLanguage.GetString(nResourceId))
            { }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="eResult">Result.</param>
            /// <param name="strDescription">Description.</param>
            public AtomicOutcome(Synergis.Common.Enumerations.Result eResult, string strDescription)
            {
                // Stored as given without checking; a value outside the three handled cases still
                // counts as successful and shows no icon.
                m_eResult = eResult;
                m_strDescription = strDescription;
            }
        }
        #endregion
    }
}
