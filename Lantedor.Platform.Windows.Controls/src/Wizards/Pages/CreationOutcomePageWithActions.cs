/*
 * Extends the creation outcome page with a list of follow-up actions, an outcome message and an
 * icon. It replaces the base page's style with its own resource style and never allows going back.
 * The base constructor, and so the base validation and style load, runs first.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Synergis.Windows.Controls;
using Lantedor.Windows.Controls.Wizards;
using AtomicOutcome = Lantedor.Platform.Windows.Controls.Wizards.AddEntityOutcome.AtomicOutcome;
using Lantedor.Sentinel.Resources;
using System.Windows.Media;



namespace Lantedor.Platform.Windows.Controls.Wizards.Pages
{
    public class CreationOutcomePageWithActions : CreationOutcomePage
    {

        #region Constructors

        public CreationOutcomePageWithActions(Lantedor.Windows.Controls.Wizards.WizardStateMachine wsm, PostCreateProcessDelegate oDelegate, GetPageDelegate oBackPage, GetPageDelegate oNextPage)
            :
             base(wsm, oDelegate, oBackPage, oNextPage)
        {
            // Starts empty; nothing in this class adds to it.
            Actions = new ObservableCollection<AddEntityNextAction>();
            // Uses the same resource string as the base page's SuccessfulText.
            this.OutcomeMessage = TLanguage.GetString(522);
            this.OutcomeIcon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.LargeImage.Completed);

            // Loaded after the base constructor has set its style, so this style replaces that one
            // when the dictionary loads.
            var resources = Application.LoadComponent(new Uri("Lantedor.Platform.Windows.Controls;;;Component\\Wizards\\Pages\\CreationOutcomePageWithActions.style.xaml", UriKind.Relative)) as ResourceDictionary;

            if (resources != null)
                Style = resources["CreationOutcomePageStyleWithActions"] as Style;
        }

        #endregion

        #region Properties

        public ObservableCollection<AddEntityNextAction> Actions { get; private set; }

        /// <summary>
        /// Going back is disabled whatever the outcome, unlike the base page, which only disables
        /// the dialog's back button on success.
        /// </summary>
        public override bool CanGoBack => false;

        public static readonly DependencyProperty OutcomeMessageProperty = DependencyProperty.Register("OutcomeMessageProperty", typeof(string), typeof(CreationOutcomePageWithActions));

        public string OutcomeMessage
        {
            get { return (string)GetValue(OutcomeMessageProperty); }
            set { SetValue(OutcomeMessageProperty, value); }
        }

        public static readonly DependencyProperty OutcomeIconProperty = DependencyProperty.Register("OutcomeIconProperty", typeof(ImageSource), typeof(CreationOutcomePageWithActions));

        public ImageSource OutcomeIcon
        {
            get { return (ImageSource)GetValue(OutcomeIconProperty); }
            set { SetValue(OutcomeIconProperty, value); }
        }

        #endregion

    }
}
