using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Utils;
using SmallImage = Lantedor.Sentinel.Common.Enumerations.Images.SmallImage;

namespace Lantedor.Synergis.Windows.Data.Actions
{
    using ActionType = Lantedor.Synergis.Common.Enumerations.ActionType;

    /// <summary>
    /// Action type item.
    /// </summary>
    public class ActionTypeItem : DependencyObject, IActionTypeDescriptor
    {
        /// <summary>
        /// Gets the action type the item is referring to.
        /// </summary>
        public ActionType ActionType { get; private set; }

        /// <summary>
        /// Gets the custom action type the item is referring to.
        /// </summary>
        public Guid CustomActionType { get; private set; }

        /// <summary>
        /// Gets the icon displayed in the type selector.
        /// </summary>
        public ImageSource Icon { get; protected set; }

        /// <summary>
        /// Gets or sets a value indicating whether the action type is active or not.
        /// </summary>
        public Boolean IsActive
        {
            get { return (Boolean)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so new items start active.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty
            = DependencyProperty.Register("IsActive", typeof(Boolean), typeof(ActionTypeItem), new PropertyMetadata(true));

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public String Name { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionTypeItem"/> class.
        /// </summary>
        /// <param name="actionType">The action type.</param>
        public ActionTypeItem(ActionType actionType)
            : this(actionType,
                   TLanguage.GetString(ActionBuilder.GetName(actionType)),
                   ActionBuilder.GetIcon(actionType))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionTypeItem"/> class.
        /// </summary>
        /// <param name="name">Name displayed.</param>
        public ActionTypeItem(String name)
            : this(ActionType.None, name, SmallImage.None)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionTypeItem"/> class.
        /// </summary>
        /// <param name="name">Name displayed.</param>
        /// <param name="image">Image displayed.</param>
        public ActionTypeItem(String name, SmallImage image)
            : this(ActionType.None, name, image)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionTypeItem"/> class.
        /// </summary>
        /// <param name="actionType">The action type.</param>
        /// <param name="name">Name displayed.</param>
        /// <param name="image">Image displayed.</param>
        public ActionTypeItem(ActionType actionType, String name, SmallImage image)
            : base()
        {
            ActionType = actionType;
            Name = name;
            Icon = ImageProvider.GetImageSource(image);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionTypeItem"/> class.
        /// </summary>
        /// <param name="customActionType">The action type.</param>
        /// <param name="name">Name displayed.</param>
        /// <param name="icon">Icon displayed.</param>
        public ActionTypeItem(Guid customActionType, String name, ImageSource icon)
            : base()
        {
            // The Guid, not ActionType, distinguishes custom actions; every custom item shares
            // ActionType.CustomAction.
            ActionType = ActionType.CustomAction;
            CustomActionType = customActionType;
            Name = name;
            Icon = icon;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionTypeItem"/> class.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        public ActionTypeItem(IActionTypeDescriptor descriptor)
        {
            // Copies the descriptor's current values; later changes to the descriptor are not
            // seen.
            ActionType = descriptor.ActionType;
            CustomActionType = descriptor.CustomActionType;
            Name = descriptor.Name;
            Icon = descriptor.Icon;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionTypeItem"/> class.
        /// </summary>
        /// <param name="customActionType">The custom action.</param>
        protected ActionTypeItem(Guid customActionType)
            : this(ActionType.CustomAction,
                   TLanguage.GetString(ActionBuilder.GetName(ActionType.CustomAction)),
                   ActionBuilder.GetIcon(ActionType.CustomAction))
        {
            // Set after the chained constructor because that constructor has no Guid parameter.
            CustomActionType = customActionType;
        }

        /// <summary>
        /// Generate the string to display this instance.
        /// </summary>
        /// <returns>A <see cref="string"/> that represents the current object.</returns>
        public override string ToString()
        {
            // Custom actions all print as CustomAction here; the Guid is not included.
            return String.Format("{0}: {1}", GetType().Name, ActionType);
        }
    }
}
