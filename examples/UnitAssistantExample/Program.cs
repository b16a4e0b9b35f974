// Example of the unit assistant contracts: 042 (Lantedor.UnitAssistant.Interface) gives the modules the unit
// assistant role loads, 041 (…Enrollment.Interface) an enrolment rule for the archivers given, written to XML and
// read back, and the product catalogue of the products given, sent as a data contract and looked up by product key,
// 043 (…Security.Interface) checks the password given against a login policy.
using System;
using System.Linq;
using System.Security;
using Lantedor.UnitAssistant.Enrollment.Interface.Products;
using Lantedor.UnitAssistant.Enrollment.Interface.Routables;
using Lantedor.UnitAssistant.Enrollment.Interface.Xml;
using Lantedor.UnitAssistant.Interface.Configuration;
using Lantedor.UnitAssistant.Interface.Helper;
using Lantedor.UnitAssistant.Interface.Provider;
using Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy;

internal static class Program
{
    /// <summary>Usage: UnitAssistantExample &lt;password&gt; [archiver guid…] [manufacturer/product…]; exit code 1 when the password is refused.</summary>
    private static int Main(string[] args)
    {
        foreach (var module in UnitAssistantGConfig.Current.ModuleInfos)
            Console.WriteLine($"module {module.TypeName} in {module.AssemblyName}: {(module.IsEnabled && module.IsValid() ? "loads" : "skipped")}");

        var archivers = args.Skip(1).Where(a => Guid.TryParse(a, out _)).Select(Guid.Parse).ToArray();
        var rule = new EnrollmentRule { Strategy = EnrollmentStrategy.Any, StrategyConfig = new EnrollmentStrategyAny().Serialize() };
        if (archivers.Length == 1)
            rule = new EnrollmentRule { Strategy = EnrollmentStrategy.Specific, StrategyConfig = new EnrollmentStrategySpecific { ArchiverId = archivers[0] }.Serialize() };
        else if (archivers.Length > 1)
            rule = new EnrollmentRule { Strategy = EnrollmentStrategy.GroupSpecific, StrategyConfig = new EnrollmentStrategyGroup { ArchiverIds = archivers, GroupName = "Example" }.Serialize() };
        Console.WriteLine(rule.Serialize(indent: true));
        Console.WriteLine($"read back: {EnrollmentRule.Deserialize(rule.Serialize()).Strategy}, equal {rule.Equals(EnrollmentRule.Deserialize(rule.Serialize()))}");

        var products = args.Skip(1).Where(a => a.Contains('/')).Select((a, i) => new ProductType { Manufacturer = a.Split('/')[0], Name = a.Split('/')[1], ExtensionId = i + 1 }).ToList();
        var received = DataContractSerializationHelper.Deserialize<GetProductTypesResponse>(new GetProductTypesResponse(products).Serialize());
        foreach (var product in received.ProductTypes)
            Console.WriteLine($"product '{product.ProductKey}': extension {product.ExtensionId}");

        var password = new SecureString();
        args[0].ToList().ForEach(password.AppendChar);
        // The default characters and length, at least 8 characters and a digit.
        var policy = new LoginPolicyBuilder().WithDefaultUsernamePolicy().WithPasswordPolicy(new CredentialPolicyBuilder().WithDefaultPolicy()
            .WithMinimumLength(8).WithMaximumLength(LoginPolicyBuilder.DefaultMaximumPasswordLength)
            .WithDigitPolicy(new CharacterSetPolicyBuilder().WithCharacterSet(CharacterSetPolicyBuilder.DefaultDigitCharacters).WithMinimumRequired(1).Build())
            .Build()).Build();
        var valid = new LoginPolicyValidator(new PlatformLocalizedStringProvider()).IsPasswordValid(policy, password, out var details);
        Console.WriteLine($"password {(valid ? "accepted" : "refused:" + Environment.NewLine + details)}");
        return valid ? 0 : 1;
    }
}
