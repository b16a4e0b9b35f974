/*
 * Event data for an activation, carrying a validation key and the gpack item it applies to. Both
 * values are fixed when the object is constructed.
 */
using System;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Items;

namespace TelroTo.Business.Model.Events
{
    public class SecurityCenterActivationArgs : EventArgs
    {
        public SecurityCenterActivationArgs(string validationKey, GpackItem item)
        {
            ValidationKey = validationKey;
            Item = item;
        }

        public string ValidationKey { get; private set; }

        public GpackItem Item { get; private set; }
    }
}
