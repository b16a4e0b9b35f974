using Lantedor.Windows.Controls.Wizards;
using Lantedor.Windows.Forms.Controls;
using System;
using System.Windows.Forms;

namespace Lantedor.Platform.Windows.Controls.Wizards.Pages
{
    /// <summary>
    /// Class that inherits from the UserControl and serves as the equivalence
    /// of the IWizardPage interface. This class then can be inherited by
    /// other WizardPage that only need to overload specific methods.
    /// </summary>
    public class WizardPage : StormUserControl, IWizardPage
    {
        #region Fields
        private readonly GetPageDelegate m_oNextPageDelegate;
        private readonly GetPageDelegate m_oPreviousPageDelegate;

        private readonly WizardStateMachine m_oWSM;             //StateMachine in which we are in.
        private System.ComponentModel.IContainer components;
        private bool m_fAcceptCancel = true;
        private bool m_fAcceptPrevious = true;                  //Is the Previous button allowed?
        private bool m_fHasBeenVisited;                         //Has this page been visited at one point of the process?
        private bool m_fIsCreationPage;                         //Is this page a entity creator?
        private bool m_fIsFinishPage;                           //Is this page the finishing page?
        private IFlyweight m_oFlyweight;
        private WizardStep m_oFlyweightStep;
        private Guid m_guidIdentifier = Guid.NewGuid();
        private WizardStep m_step;
        private string m_strStepTitle = string.Empty;
        #endregion

        #region Constructors


        /// <summary>
        /// Constructor that needs to be called by the derived class.
        /// </summary>
        /// <param name="oWSM">StateMachine we're in.</param>
        /// <param name="oPreviousDelegate">Delegate if going back.</param>
        /// <param name="oNextDelegate">Delegate if going forward.</param>
        public WizardPage(WizardStateMachine oWSM, GetPageDelegate oPreviousDelegate, GetPageDelegate oNextDelegate)
        {
            m_oWSM = oWSM;
            // This default step carries no flyweight and serves as Step until a flyweight is
            // assigned.
            m_step = new WizardStep(this, null);
            m_oNextPageDelegate = oNextDelegate;
            m_oPreviousPageDelegate = oPreviousDelegate;
            InitializeComponent();
        }

        /// <summary>
        /// A parameterless constructor, for the convenience of the designer.
        /// </summary>
        public WizardPage() : this(null, null, null)
        {
        }

        #endregion

        #region Properties

        #region IWizardPage Members
        public bool AcceptCancel
        {
            get { return m_fAcceptCancel; }
            set { m_fAcceptCancel = value; }
        }

        public bool AcceptPrevious
        {
            get { return m_fAcceptPrevious; }
            set { m_fAcceptPrevious = value; }
        }

        public bool CanCancel
        {
            get { return true; }
        }

        public bool CanGoBack
        {
            get { return true; }
        }

        public bool CanGoNext
        {
            // Derived pages control the Next button by overriding IsStateValid.
            get { return IsStateValid; }
        }

        public virtual IFlyweight Flyweight
        {
            get { return m_oFlyweight; }
            set
            {
                m_oFlyweight = value;
                // A new step is built on every assignment, even of null, but while the flyweight
                // is null the Step property ignores it and uses m_step.
                m_oFlyweightStep = new WizardStep(this, value);
            }
        }

        public virtual bool HasBeenVisited
        {
            get { return m_fHasBeenVisited; }
            set { m_fHasBeenVisited = value; }
        }

        public Guid Identifier
        {
            get { return m_guidIdentifier; }
        }

        public bool IsCreationPage
        {
            get { return m_fIsCreationPage; }
            set { m_fIsCreationPage = value; }
        }

        public bool IsFinishPage
        {
            get { return m_fIsFinishPage; }
            set { m_fIsFinishPage = value; }
        }

        public virtual bool IsStateValid => true;

        public string NextCaption { get; set; }

        public WizardStateMachine StateMachine
        {
            get { return m_oWSM; }
        }

        public virtual IWizardStep Step
        {
            // While a flyweight is set, the step bound to that flyweight is returned; otherwise
            // the step built in the constructor, which has no flyweight, is returned.
            get { return m_oFlyweight != null ? (IWizardStep)m_oFlyweightStep : m_step; }
        }

        /// <summary>
        /// Sets the title. Intended for drived Wizard code that does not need to know the page being used inside
        /// the controller.
        /// </summary>
        /// <value>The title.</value>
        public virtual string StepTitle
        {
            get { return m_strStepTitle; }
            set { m_strStepTitle = value; }
        }
        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Release needed ressources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #region IWizardPage Members

        /// <summary>
        /// This methods tell if it's allowed to leave the page for whatever
        /// reason. When going forward or backward or cancelling, this method
        /// will be called.
        /// </summary>
        /// <returns>Returns true if navigation is allowed.</returns>
        public virtual bool BeforeProceeding()
        {
            // The same check as CanGoNext, so an invalid state blocks leaving in every direction,
            // backward and cancel included.
            return IsStateValid;
        }

        /// <summary>
        /// This method is called whenever the current page will no longer be displayed.
        /// This is where you should put you last minute code.
        /// </summary>
        public virtual void AfterHiding()
        {
            // The visited flag is set on leaving, not on entering, so it is still false while the
            // page is shown for the first time.
            m_fHasBeenVisited = true;
        }

        /// <summary>
        /// This method is called whenever the current page is going to be displayed.
        /// This is where you can initialize any values, requery databases, refresh data
        /// from the data classes, etc.
        /// </summary>
        public virtual void BeforeShowing()
        {
            // This needs a state machine with a dialog. The parameterless constructor leaves
            // StateMachine null.
            StateMachine.WizardDialog.StepTitle = StepTitle;
            // The subtitle is cleared every time so a subtitle left by an earlier page does not
            // stay on this one.
            StateMachine.WizardDialog.StepSubtitle = string.Empty;
        }

        /// <summary>
        /// This method is called whenever somebody request help.
        /// </summary>
        public virtual void DisplayHelp()
        {
        }

        #endregion

        /// <summary>
        /// Overloading the default Equals method. The equality will be
        /// evaluated on the basis of the hashcode.
        /// </summary>
        /// <param name="obj">Object to compare with.</param>
        /// <returns>True if they're equal.</returns>
        public override bool Equals(object obj)
        {
            //Try to see if the object is a IWizardPage.
            var ssce = obj as IWizardPage;

            // Anything that is not an IWizardPage, null included, is never equal. Other
            // IWizardPage types are compared through their own GetHashCode.
            if (ssce is null)
            {
                return false;
            }

            //Compare the hashcodes.
            return ssce.GetHashCode() == this.GetHashCode();
        }

        /// <summary>
        /// Sets the focus to the first available control.
        /// </summary>
        public void FocusFirstControl()
        {
            Control oFirstControl = null;

            foreach (Control oControl in base.Controls)
            {
                if (oControl.Visible && oControl.Enabled && oControl.TabStop)
                {
                    // Only direct children are searched. The lowest TabIndex among visible,
                    // enabled tab stops wins. With indexes 3 and 1, the control at 1 gets focus.
                    // On a tie the first one in Controls order stays, because the comparison is
                    // strict.
                    if (oFirstControl == null || oControl.TabIndex < oFirstControl.TabIndex)
                    {
                        oFirstControl = oControl;
                    }
                }
            }

            // If no child qualifies, focus is left where it was.
            if (oFirstControl != null)
            {
                oFirstControl.Focus();
            }
        }

        /// <summary>
        /// Returns the hashcode of the Guid Indentifier.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The Guid is fixed when the instance is created, so the hash never changes during the
            // page's life. Equals depends on this.
            return m_guidIdentifier.GetHashCode();
        }

        /// <summary>
        /// Returns the next page using the delegate.
        /// </summary>
        /// <returns></returns>
        public IWizardPage GetNextPage()
        {
            // The delegates decide the navigation order, so the page itself holds no reference to
            // its neighbours.
            return m_oNextPageDelegate();
        }

        /// <summary>
        /// Returns the previous page using the delegate.
        /// </summary>
        /// <returns></returns>
        public IWizardPage GetPreviousPage()
        {
            return m_oPreviousPageDelegate();
        }

        public void Save()
        {
        }

        protected void RaiseStateChanged()
        {
            // The page's Identifier is passed so the controller can tell which page changed.
            StateMachine.StateChanged(Identifier);
        }

        #endregion
    }
}
