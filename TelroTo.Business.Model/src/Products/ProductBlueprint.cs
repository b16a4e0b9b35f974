using System;

namespace TelroTo.Business.Model.Products
{
    /// <summary>
    /// Describes how to recognise an installed product by matching its display name.
    /// </summary>
    public class ProductBlueprint : IIdentifiable<Guid, ProductBlueprint>
    {
        public Guid Id { get; set; }

        /// <summary>
        /// The given DisplayName must be a regex pattern, it will be matched against the installed software DisplayName to determine if the described is considered installed.
        /// Because of how regexes work, the following guidelines must be followed: always use \d for any digits, always use . for any non special characters ( &amp;-_:!?)([]{} etc.. are all special characters)
        /// </summary>
        public string Regex { get; set; }

        public string Name { get; set; }

        public bool HiddenFromUI { get; set; }

        #region Identifiable

        /// <summary>
        /// Identity is the Guid alone; the name and pattern play no part in equality.
        /// </summary>
        public Guid GetId() => Id;

        public bool IdEquals(Guid id) => Id == id;

        /// <summary>
        /// A null other gives false, never an exception.
        /// </summary>
        public bool IdEquals(ProductBlueprint other) => other?.IdEquals(Id) ?? false;

        #endregion
    }
}
