using System;
using Lantedor.Sdk.Scripting.Interfaces;
using Lantedor.Sdk.Scripting.Interfaces.Attributes;
using Xunit;

namespace Lantedor.Sdk.Scripting.Interfaces.Tests
{
    public class MacroTests
    {
        [MacroParameters(KeepRunningAfterExecute = true, MacroGroup = "Doors")]
        private class DaemonMacro : Macro
        {
            public override void Abort() { }
            public override void Execute() { }
        }

        private class DerivedMacro : DaemonMacro { }

        private class PlainMacro : Macro
        {
            public override void Abort() { }
            public override void Execute() { }
        }

        [Fact]
        public void Macro_reads_its_parameters_inherits_them_and_locks_them()
        {
            var macro = new DerivedMacro();
            Assert.True(macro.MacroParameters.KeepRunningAfterExecute);
            Assert.Equal("Doors", macro.MacroParameters.MacroGroup);
            Assert.Throws<InvalidOperationException>(() => macro.MacroParameters.MacroGroup = "Other");

            var plain = new PlainMacro();
            Assert.False(plain.MacroParameters.KeepRunningAfterExecute);
            Assert.Null(plain.MacroParameters.MacroGroup);
        }
    }
}
