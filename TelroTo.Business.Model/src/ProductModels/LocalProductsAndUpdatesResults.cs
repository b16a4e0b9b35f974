/*
 * Groups local products and their updates under one identifier, which the setter stores
 * upper-cased, or as an empty string when given null.
 */
using System.Collections.Generic;
using TelroTo.Common;

namespace TelroTo.Business.Model.ProductModels
{
    public class LocalProductsAndUpdatesResults
    {
        private string _identifier;

        public string Identifier
        {
            get
            {
                return _identifier;
            }
            set
            {
                _identifier = value == null ? string.Empty : value.ToUpper();
            }
        }

        public List<LocalProductsAndUpdatesResult> LocalProductsAndUpdates { get; set; }
    }
}
