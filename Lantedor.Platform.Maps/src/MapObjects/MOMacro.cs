using System;
using System.Xml.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Represents a macro to be placed on a map
    /// </summary>
    [FeatureAvailability(new[] { "AFF08AA3-37F8-45f8-B674-A492C6E05C7B" })]
    [MapObject("57537B1D-81AA-42F9-8E27-1B9E689B37E4", EntityType.Macro, typeof(MacroSerializedData))]
    public class MOMacro : MOEntity
    {
        /// <summary>
        /// Gets the id of the layer this entity belongs to
        /// </summary>
        public override Guid LayerId
        {
            // A fresh Guid is built on each read, but its value is fixed, so every macro reports
            // the same layer.
            get { return new Guid("{E337F8DF-9C89-4295-950C-FDBB09E38983}"); }
        }

        /// <summary>
        /// Gets the type of this MapObject
        /// </summary>
        public override Guid Type
        {
            // Ties this object to the macro entity type id, matching the EntityType.Macro given in
            // the MapObject attribute.
            get { return EntityTypeId.Macro; }
        }

        /// <summary>
        /// Gets or sets an execution context for the macro.
        /// </summary>
        public string ExecutionContext { get; set; }

        /// <summary>
        /// Gets or sets whether the macro should be executed with an execution context
        /// </summary>
        public bool UseExecutionContext { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public MOMacro()
        {
        }

        /// <summary>
        /// Instantiates the view of this map object
        /// </summary>
        /// <returns>The view of this map object</returns>
        public override IMapObjectView CreateView()
        {
            // Each call returns a new view bound to this map object, so the caller owns the
            // returned view.
            return new Macro(this);
        }

        /// <summary>
        /// Fill the most-derived instance with data from its serialized form.
        /// </summary>
        /// <param name="proxy">Proxy where to save the map object.</param>
        /// <param name="mapId">Identifier of the map when saving map objects.</param>
        /// <param name="data">The serialized data for the derived item</param>
        protected override void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            // The base fill runs first so the shared entity fields are set before the
            // macro-specific ones.
            base.FillWithSerializedData(proxy, mapId, data);

            // Data of any other serialized type leaves ExecutionContext and UseExecutionContext at
            // their current values.
            var macroData = data as MacroSerializedData;
            if (macroData != null)
            {
                ExecutionContext = macroData.ExecutionContext;
                UseExecutionContext = macroData.UseExecutionContext;
            }
        }

        /// <summary>
        /// Serialized data when saving / loading a macro.
        /// </summary>
        [XmlRoot("Macro")]
        public sealed class MacroSerializedData : EntitySerializedData
        {
            /// <summary>
            /// Default initializer for serialization
            /// </summary>
            public MacroSerializedData()
            {
            }

            /// <summary>
            /// Initializes serialized data from a macro
            /// </summary>
            /// <param name="macro">Macro to initialize the serialized data from.</param>
            public MacroSerializedData(MOMacro macro) : base(macro)
            {
                // The execution context and its flag are saved together, so a reload restores both
                // as they were.
                ExecutionContext = macro.ExecutionContext;
                UseExecutionContext = macro.UseExecutionContext;
            }

            /// <summary>
            /// Gets or sets an execution context for the macro.
            /// </summary>
            [XmlElement("ExecutionContext")]
            public string ExecutionContext { get; set; }

            /// <summary>
            /// Gets or sets whether the macro should be executed with an execution context
            /// </summary>
            [XmlElement("UseExecutionContext")]
            public bool UseExecutionContext { get; set; }
        }
    }
}
