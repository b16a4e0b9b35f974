// Example of 037 (Lantedor.PrivacyProtector.Settings): reads a camera's privacy protection settings from an XML file
// (as the role stores them), validates them and prints the privacy engine's keys that depend on the resolution (block sizes, zones in pixels).
using System;
using System.IO;
using Lantedor.PrivacyProtector.Settings;

internal static class Program
{
    /// <summary>Usage: PrivacySettingsExample &lt;settings.xml&gt; &lt;width&gt; &lt;height&gt;; exit code 1 when the settings are not valid.</summary>
    private static int Main(string[] args)
    {
        var settings = PrivacyProtectionSettings.Deserialize(File.ReadAllText(args[0]));
        try
        {
            settings.ValidateConfig();
        }
        catch (Exception e) when (e is InvalidDataException || e is NotImplementedException)
        {
            Console.WriteLine($"Invalid settings: {e.Message}");
            return 1;
        }
        Console.WriteLine($"{settings.PrivacyMethod}, {settings.AlwaysBlur.Count} always-blurred and {settings.NeverBlur.Count} never-blurred zones");
        foreach (var key in settings.ExtractResolutionRelatedKiwiConfig(int.Parse(args[1]), int.Parse(args[2])))
            Console.WriteLine($"{key.Key} = {key.Value}");
        return 0;
    }
}
