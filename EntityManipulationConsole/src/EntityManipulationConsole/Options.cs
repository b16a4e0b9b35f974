/*
 * Holds the command-line switches. Each property carries a CommandLine.Option attribute giving its
 * short letter (where there is one), its long name and its help text, which the CommandLine parser
 * uses to fill an instance. Boolean switches pick which reports or actions run, and string options
 * carry login and connection settings. Every option is optional, so omitted booleans stay false
 * and omitted strings stay null.
 */
using System;

namespace EntityManipulationConsole
{
    class Options
    {
        /// <summary>
        /// Help has no short letter because 'h' belongs to Host.
        /// </summary>
        [CommandLine.Option("help", Required = false, HelpText = "Display this help screen.")]
        public Boolean Help { get; set; }

        [CommandLine.Option('f', "forge", Required = false, HelpText = "Generate XML needed by Forge.")]
        public Boolean Forge { get; set; }

        [CommandLine.Option('a', "analoglist", Required = false, HelpText = "Generate a list of all Analog Monitors.")]
        public Boolean AnalogList { get; set; }

        [CommandLine.Option("connectedentities", Required = false, HelpText = "Generate a list of all Analog Monitors & Connected Entities.")]
        public Boolean ConnectedEntities { get; set; }

        [CommandLine.Option('c', "cameralist", Required = false, HelpText = "Generate a list of Cameras.")]
        public Boolean CameraList { get; set; }

        [CommandLine.Option("cameraunit", Required = false, HelpText = "Generate a list of Cameras and Parent Unit Properties")]
        public Boolean CameraUnit { get; set; }

        /// <summary>
        /// Of the two monitor-naming switches, this one is marked as a preview in its help text,
        /// while associatemonitorseven does even naming and expects monitors named in the WFXXX
        /// form.
        /// </summary>
        [CommandLine.Option("associatemonitors", Required = false, HelpText = "PREVIEW - Name the Analog Monitors to match the Cameras.")]
        public Boolean AssociateMonitors { get; set; }

        [CommandLine.Option("associatemonitorseven", Required = false, HelpText = "Evenly name the Analog Monitors to match the Cameras. (Must be WFXXX)")]
        public Boolean AssociateMonitorsEven { get; set; }

        [CommandLine.Option('e', "entitylist", Required = false, HelpText = "Generate a list of Entities.")]
        public Boolean EntityList { get; set; }

        [CommandLine.Option('n', "nested", Required = false, HelpText = "Generate completed Nested list.")]
        public Boolean Nested { get; set; }

        [CommandLine.Option('j', "json", Required = false, HelpText = "Output in JSON format instead of XML.")]
        public Boolean Json { get; set; }

        [CommandLine.Option('l', "license", Required = false, HelpText = "Get information about Security Center License and Version.")]
        public Boolean LicenseInfo { get; set; }

        [CommandLine.Option('r', "reconnect", Required = false, HelpText = "Reconnect all connected cameras to Decoders.")]
        public Boolean Reconnect { get; set; }

        [CommandLine.Option("comparenames", Required = false, HelpText = "Compare decoder names against connected camera names and report mismatches.")]
        public Boolean CompareNames { get; set; }

        /// <summary>
        /// ApplyAssociations and Reassociate both work from existing camera-to-monitor links; per
        /// the help texts, Reassociate first removes each link and then displays it again.
        /// </summary>
        [CommandLine.Option("applyassociations", Required = false, HelpText = "Re-apply existing camera-to-decoder associations via ActionManager.DisplayOnAnalogMonitor.")]
        public Boolean ApplyAssociations { get; set; }

        [CommandLine.Option("reassociate", Required = false, HelpText = "For each AnalogMonitor with a connected camera: RemoveFromAnalogMonitor() then DisplayOnAnalogMonitor(). Useful when routing is stuck.")]
        public Boolean Reassociate { get; set; }

        /// <summary>
        /// Stays null when omitted; per its help text, the value then comes from app.config.
        /// </summary>
        [CommandLine.Option('u', "username", Required = false, HelpText = "Username (Override username in app.config).")]
        public string Username { get; set; }

        [CommandLine.Option('p', "password", Required = false, HelpText = "Password.")]
        public string Password { get; set; }

        [CommandLine.Option('h', "host", Required = false, HelpText = "Host.")]
        public string Host { get; set; }

        /// <summary>
        /// Taken as free text and not checked against 5.9 or 5.12 here; when omitted it stays null,
        /// so whatever reads it must apply the 5.9 default named in the help text.
        /// </summary>
        [CommandLine.Option("sdk", Required = false, HelpText = "SDK version to use (5.9 or 5.12). Default: 5.9")]
        public string SdkVersion { get; set; }

        /// <summary>
        /// Declared with bool, the same type as the Boolean used by the other switches.
        /// </summary>
        [CommandLine.Option("democert", Required = false, HelpText = "Use demo certificate instead of production certificate.")]
        public bool DemoCert { get; set; }
    }
}
