namespace Lantedor.Platform.Maps.Items
{
    using Lantedor.Sentinel.Common.XmlBusinessObjects.Macro;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// This class is used to present Macro context data in a nest way.
    /// </summary>
    public sealed class MacroContextPresenter : StackPanel
    {
        /// <summary>
        /// Gets or sets the proxy used to get entities
        /// </summary>
        private IDatastoreProxy Proxy { get; set; }

        /// <summary>
        /// Gets or sets the macro's entity id
        /// </summary>
        private Guid EntityId { get; set; }

        /// <summary>
        /// Gets or sets the macro's entity name
        /// </summary>
        private string EntityName { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MacroContextPresenter"/> class.
        /// </summary>
        /// <param name="proxy">
        /// The proxy used to get entities
        /// </param>
        /// <param name="entityId">
        /// The macro's entity id
        /// </param>
        public MacroContextPresenter(IDatastoreProxy proxy, Guid entityId)
        {
            Proxy = proxy;
            EntityId = entityId;

            // Resolves the name once up front. It stays null if there is no proxy or the entity is
            // not found.
            InitializeEntity(entityId);

            Orientation = Orientation.Vertical;
        }

        /// <summary>
        /// Display the context data in their appropriate format
        /// </summary>
        /// <param name="useExecutionContext">
        /// Indicator of whether to include the execution parameters
        /// </param>
        /// <param name="context">
        /// The context data
        /// </param>
        public void DisplayData(bool useExecutionContext, string context)
        {
            Children.Clear();
            // Re-reads the name on each display so renames show. A failed lookup keeps the
            // previous name.
            InitializeEntity(EntityId);
            // A null result skips the parameter rows and adds the suffix below instead.
            var macroContext = MacroExecutionContextXml.Deserialize(context);

            var macroName = new TextBlock
            {
                Text = EntityName,
            };

            Children.Add(macroName);

            // Parameters are listed only when requested, when the context was parsed and when a
            // proxy exists. Otherwise only the name with a localized suffix is shown.
            if (useExecutionContext && macroContext != null && Proxy != null)
            {
                foreach (var parameter in macroContext.ExecutionParameters)
                {
                    var propertyName = parameter.PropertyName + ": ";
                    var propertyValue = string.Empty;

                    // Guid parameters are shown as entity names. The value stays empty when the
                    // entity is not found.
                    if (parameter.Type == typeof(Guid))
                    {
                        var entity = Proxy.EntityManager.GetEntity<IBOEntity>((Guid)parameter.Value);
                        if (entity != null)
                        {
                            propertyValue = entity.Name;
                        }
                    }
                    else
                    {
                        propertyValue = parameter.Value.ToString();
                    }

                    // Each parameter is one row, "Name: " followed by the value, indented 2 from
                    // the left and top.
                    var panel = new StackPanel
                    {
                        Orientation = Orientation.Horizontal,
                        Margin = new Thickness(2, 2, 0, 0)
                    };

                    panel.Children.Add(new TextBlock
                    {
                        Text = propertyName,
                    });

                    panel.Children.Add(new TextBlock
                    {
                        Text = propertyValue,
                    });

                    Children.Add(panel);
                }
            }
            else
            {
                macroName.Text += " " + TLanguage.GetString(12131);
            }
        }

        /// <summary>
        /// Get info of any entity type from database
        /// </summary>
        /// <param name="entityId">
        /// The entity id
        /// </param>
        private void InitializeEntity(Guid entityId)
        {
            // With no proxy or an empty id, EntityName is left unchanged.
            if (Proxy != null && !entityId.Equals(Guid.Empty))
            {
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityId);

                if (entity != null)
                {
                    EntityName = entity.Name;
                }
            }
        }
    }
}
