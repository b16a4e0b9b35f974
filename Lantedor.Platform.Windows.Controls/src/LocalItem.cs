/*
 * Holds one local entity offered as a merge target, with its GUID fixed and its name, description
 * and email stored as dependency properties for binding. The dialog also builds one with
 * Guid.Empty to serve as the ignore choice.
 */
using System;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls
{
    public sealed class LocalItem : DependencyObject
    {
        #region Dependency Properties

        /// <summary>
        /// The registered names differ from the wrapper properties, for example
        /// LocalEntityDescription for Description. The wrappers read and write through these fields
        /// directly.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
            "LocalEntityDescription",
            typeof(string),
            typeof(LocalItem));
        public static readonly DependencyProperty EmailProperty = DependencyProperty.Register(
            "LocalEntityEmail",
            typeof(string),
            typeof(LocalItem));
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register(
            "LocalEntityName",
            typeof(string),
            typeof(LocalItem));

        #endregion
        
        #region Member Variables

        /// <summary>
        /// Compared against the dialog's stored pairings to find the row to preselect; Guid.Empty
        /// means ignore.
        /// </summary>
        private readonly Guid m_guid;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates an instance of the <see cref="LocalItem"/> class.
        /// </summary>
        public LocalItem(Guid guid, string name, string description, string email)
        {
            // Email can be an empty string, as with the ignore entry the dialog creates.
            m_guid = guid;
            Name = name;
            Email = email;
            Description = description;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The local entity's description.
        /// </summary>
        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        /// <summary>
        /// The local entity's email.
        /// </summary>
        public string Email
        {
            get { return (string)GetValue(EmailProperty); }
            set { SetValue(EmailProperty, value); }
        }

        /// <summary>
        /// The local entity's GUID.
        /// </summary>
        public Guid EntityGuid => m_guid;

        /// <summary>
        /// The name of the entity.
        /// </summary>
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }
        
        #endregion
    }
}
