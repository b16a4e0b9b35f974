// Stand-in for the host platform's result of checking a firmware package.
using System;

namespace Lantedor.AccessControl.Interfaces.Services
{
    public class AxisUpgradePackageValidationResult
    {
        public bool Result { get; set; }
        public bool IsFirmwareUpgrade { get; set; }
        public string ErrorText { get; set; }
    }
}
