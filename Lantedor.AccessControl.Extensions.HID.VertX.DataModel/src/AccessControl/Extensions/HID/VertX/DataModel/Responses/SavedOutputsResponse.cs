/*
 * Holds the reply for code 1081, where the saved output values are kept as integer pairs in a
 * dictionary. The raw text goes to the base constructor first, and Code is set afterward.
 */
using System.Collections.Generic;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public class SavedOutputsResponse : VertXResponse
    {
        private Dictionary<int, int> m_dicSavedOutputValues;

        /// <summary>
        /// The getter hands out the live dictionary, so any change a caller makes also changes this
        /// response.
        /// </summary>
        public Dictionary<int, int> SavedOutputValues
        {
            get
            {
                return this.m_dicSavedOutputValues;
            }
        }

        public SavedOutputsResponse(string sData)
          : base(sData)
        {
            this.Code = 1081;
            // The dictionary is created empty here and this class never fills it.
            this.m_dicSavedOutputValues = new Dictionary<int, int>();
        }

        protected override bool Parse(string[] arrTokens)
        {
            return false;
        }
    }
}
