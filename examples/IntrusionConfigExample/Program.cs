// Example of 028 (Lantedor.Synergis.Common.XmlBusinessObjects): builds an intrusion unit with one area and an input of
// each type given, writes each to XML and reads it back, as the intrusion role stores them, then audits the first
// input's type changing to the second's with the formatter its audit attribute names, as the audit trail does.
using System;
using System.Linq;
using System.Reflection;
using Lantedor.Platform.Audit;
using Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection;
using Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection.Auditing.Formatters;

internal static class Program
{
    /// <summary>Usage: IntrusionConfigExample &lt;unit id&gt; &lt;command port&gt; &lt;input type&gt;… (Door, Fire, Window, …).</summary>
    private static void Main(string[] args)
    {
        var unit = new IntrusionUnitXml { Id = args[0], CommandPort = ushort.Parse(args[1]) };
        Console.WriteLine(unit.Serialize());
        unit = IntrusionUnitXml.Deserialize(unit.Serialize());
        Console.WriteLine($"unit {unit.Id}: command port {unit.CommandPort}, activated {unit.IsActivated}, password strength {unit.PasswordStrength}");

        var area = new IntrusionAreaXml { SynergisArea = Guid.NewGuid() };
        var inputs = args.Skip(2).Select(name => new IntrusionInputXml
        {
            InputTypeDefinition = IntrusionInputTypeDefinitionXml.SystemInputTypeDefinitions.Single(d => d.IntrusionInputType.ToString() == name),
        }).ToList();
        var ids = inputs.Select(input => Guid.NewGuid()).ToList();
        ids.ForEach(id => area.AddInput(id));
        area = IntrusionAreaXml.Deserialize(area.Serialize());
        Console.WriteLine($"area {area.SynergisArea}: {area.Inputs.Count} inputs, capabilities {area.Capabilities}");
        for (var i = 0; i < inputs.Count; i++)
        {
            var input = IntrusionInputXml.Deserialize(inputs[i].Serialize());
            Console.WriteLine($"  input {area.Inputs[i]}: {input.InputType} (type {input.InputTypeId})");
        }

        var loader = new AuditFormatterLoader();
        loader.AddAuditAttributes();
        Console.WriteLine($"{loader.AuditAttributes.Count()} audit attributes registered by the loader");
        if (inputs.Count < 2)
            return;
        var attribute = typeof(IntrusionInputXml).GetProperty(nameof(IntrusionInputXml.InputTypeDefinition)).GetCustomAttribute<CustomAuditAttribute>();
        var formatter = attribute.CreateFormatter();
        foreach (var entry in formatter.GetAuditData(new AuditDataStorage(ids[0], attribute.PropertyId, inputs[0].InputTypeDefinition, inputs[1].InputTypeDefinition), attribute))
            Console.WriteLine($"audit of input {entry.EntityId}: message {formatter.Translate(entry, attribute).Message}, " +
                $"{AuditData.Deserialize<IntrusionInputTypeDefinitionXml>(entry.OldValue).IntrusionInputType} -> {AuditData.Deserialize<IntrusionInputTypeDefinitionXml>(entry.NewValue).IntrusionInputType}");
    }
}
