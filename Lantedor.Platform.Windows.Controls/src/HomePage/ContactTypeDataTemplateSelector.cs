namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// DataTemplateSelector for Contact render.
    /// </summary>
    public class ContactTypeDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// link DataTemplate type.
        /// </summary>
        public DataTemplate LinkDataTemplate { get; set; }

        /// <summary>
        /// Text DataTemplate type.
        /// </summary>
        public DataTemplate TextDataTemplate { get; set; }

        /// <summary>
        /// SelectTemplate
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Anything that is not a Contact, including null, falls through to the text template.
            Contact contact = item as Contact;
            if (contact != null
                && contact.Type == ContactType.Link)
            {
                // Only Link contacts get the clickable template; Text and any other value render
                // as plain key and value.
                return LinkDataTemplate;
            }

            return TextDataTemplate;
        }
    }
}
