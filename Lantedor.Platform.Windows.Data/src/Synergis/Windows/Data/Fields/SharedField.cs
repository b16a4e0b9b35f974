using Lantedor.Extensions;
using Lantedor.Platform.Interfaces.Correlation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Lantedor.Synergis.Windows.Data.Fields
{
    /// <summary>
    /// A field shared by several data sources.
    /// </summary>
    public class SharedField : Field
    {
        #region Properties

        /// <summary>
        /// Built fresh from the owners on every read, so changing the returned set never affects
        /// this field.
        /// </summary>
        public HashSet<Guid> DataTypes => _owners.Select(x => x.DataType).ToHashSet();
        /// <summary>
        /// Returns a copy; add owners through AddOwner, because adding to this set has no effect on
        /// the field.
        /// </summary>
        public HashSet<IDataSourceRegistration> Owners => _owners.ToHashSet();

        /// <summary>
        /// Order list of data type name
        /// </summary>
        public string Subtitle => _owners.Count > 0 ? String.Join(", ", _owners.OrderBy(o => o.DataTypeName).Select(o => o.DataTypeName).Distinct()) : string.Empty;
        #endregion

        #region Fields

        /// <summary>
        /// Duplicates are ignored, so registering the same data source twice leaves one owner.
        /// </summary>
        private readonly HashSet<IDataSourceRegistration> _owners = new HashSet<IDataSourceRegistration>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SharedField"/> class.
        /// </summary>
        private SharedField()
            : base("cf", typeof(object), true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SharedField"/> class.
        /// </summary>
        public SharedField(string name, Type type, bool isDisplayable, string title, DataTemplate dataTemplate = null)
            : base(name, type, isDisplayable, title, dataTemplate)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// A registration that is already an owner is not added again.
        /// </summary>
        public void AddOwner(IDataSourceRegistration registration)
        {
            _owners.Add(registration);
        }

        /// <summary>
        /// Appends to the current name, so each call adds another suffix. For example, "Name" with
        /// "_2" called twice gives "Name_2_2".
        /// </summary>
        public void AddSuffix(string suffix)
        {
            Name += suffix;
        }

        /// <summary>
        /// Creates a new Field object that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Uses the parameterless constructor and then copies everything in CloneCore, so base
            // state comes from the source and not from constructor defaults.
            var clone = new SharedField();
            clone.CloneCore(this);

            return clone;
        }

        /// <summary>
        /// Core cloning logic
        /// </summary>
        protected override void CloneCore(Field source)
        {
            base.CloneCore(source);

            // Throws InvalidCastException if the source is not a SharedField.
            var sharedField = (SharedField)source;
            // Owners are added to this instance's own set, so the clone and the source share the
            // registrations but not the collection.
            sharedField._owners.ForEach(o => _owners.Add(o));

        }
        #endregion
    }
}
