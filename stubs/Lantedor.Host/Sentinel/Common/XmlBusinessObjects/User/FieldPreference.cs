// Stand-in for the host platform's saved preference of a report field (shown or not).
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.User
{
    [Serializable]
    public class FieldPreference
    {
        public string FieldName { get; set; }

        public bool IsVisible { get; set; }
    }
}
