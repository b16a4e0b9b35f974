using System;
using System.Linq;
using Xunit;

namespace Lantedor.Sdk.Scripting.Compiler.Tests
{
    public class MacroSourceCodeBuilderTests
    {
        [Fact]
        public void Builder_writes_sorted_usings_the_attribute_with_the_parameters_set_and_the_properties()
        {
            string source = CodeBuilderFactory.Create()
                .AddUsing("Lantedor.Extra")
                .SetClassName("OpenDoor")
                .SetClassAttributeParameters(singleInstance: true, macroGroup: "Doors")
                .AddProperty(typeof(int), "Seconds")
                .SetExecuteMethodContent("DoIt();")
                .HideClassAttribute()
                .Build();
            var lines = source.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            var namespaces = lines.TakeWhile(l => l.StartsWith("using ")).Select(l => l.Substring(6).TrimEnd(';')).ToList();
            Assert.Equal(namespaces.OrderBy(n => n), namespaces);
            Assert.Contains("Lantedor.Extra", namespaces);
            // Hiding the attribute has no effect while a parameter is set.
            Assert.Contains("[MacroParameters(SingleInstance = true, MacroGroup = \"Doors\")]", lines);
            Assert.Contains("public sealed class OpenDoor : UserMacro", lines);
            Assert.Contains("    public Int32 Seconds { get; set; }", lines);
            Assert.Contains("        DoIt();", lines);

            string bare = CodeBuilderFactory.Create().HideClassAttribute().RemoveMacroParameterAttributeUsing().Build();
            Assert.DoesNotContain("[MacroParameters", bare);
            Assert.DoesNotContain("Interfaces.Attributes", bare);
            Assert.Contains("throw new NotImplementedException();", CodeBuilderFactory.CreateDefaultMacroSourceCode());
        }
    }
}
