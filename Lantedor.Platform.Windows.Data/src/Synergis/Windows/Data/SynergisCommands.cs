/*
 * Static WPF routed UI commands grouped by area: general, door and Security Desk. Each nested
 * class builds its commands in a static constructor, which the runtime runs once before the class
 * is first used. The properties are therefore set before any caller reads them, and their private
 * setters keep outside code from replacing them. Some command texts come from TLanguage resource
 * ids, and others are fixed English strings.
 */
using Lantedor.Sentinel.Resources;
using System.Windows.Input;

namespace Lantedor.Synergis.Windows.Data
{
    public static class SynergisCommands
    {
        public static class General
        {
            public static RoutedUICommand Connect { get; private set; }
            public static RoutedUICommand Disconnect { get; private set; }
            public static RoutedUICommand DisplayControl { get; private set; }
            public static RoutedUICommand Add { get; private set; }
            public static RoutedUICommand Edit { get; private set; }
            public static RoutedUICommand MoveUp { get; private set; }
            public static RoutedUICommand MoveDown { get; private set; }

            /// <summary>
            /// In each constructor call, the second argument is the command name and the third is
            /// the owner type that WPF uses to identify the command.
            /// </summary>
            static General()
            {
                General.Connect = new RoutedUICommand(TLanguage.GetString(6882), "Connect", typeof(General));
                // Alt+C is attached to the command itself, so every element that binds Connect
                // gets this shortcut without its own input binding; Disconnect gets Alt+D the same
                // way.
                General.Connect.InputGestures.Add(new KeyGesture(Key.C, ModifierKeys.Alt));

                General.Disconnect = new RoutedUICommand(TLanguage.GetString(6883), "Disconnect", typeof(General));
                General.Disconnect.InputGestures.Add(new KeyGesture(Key.D, ModifierKeys.Alt));

                // These texts are fixed English strings rather than TLanguage lookups, so they do
                // not follow the resource path the Connect and Disconnect texts use.
                General.DisplayControl = new RoutedUICommand("Display a control", "DisplayControl", typeof(General));
                General.Add = new RoutedUICommand("Add an item", "Add", typeof(General));
                General.Edit = new RoutedUICommand("Edit an item", "Edit", typeof(General));
                General.MoveUp = new RoutedUICommand("Move up an item", "MoveUp", typeof(General));
                General.MoveDown = new RoutedUICommand("Move down an item", "MoveDown", typeof(General));
            }
        }

        public static class Door
        {
            public static RoutedUICommand OverrideSchedule { get; private set; }
            public static RoutedUICommand ForgiveAntipassback { get; private set; }

            /// <summary>
            /// No input gestures are attached to the door commands, so they run only from command
            /// sources bound to them.
            /// </summary>
            static Door()
            {
                Door.OverrideSchedule = new RoutedUICommand(TLanguage.GetString(2633), "OverrideSchedule", typeof(Door));
                Door.ForgiveAntipassback = new RoutedUICommand(TLanguage.GetString(1255), "ForgiveAntipassback", typeof(Door));
            }
        }

        public static class SecurityDesk
        {
            public static RoutedUICommand LaunchAction { get; private set; }
            public static RoutedUICommand LaunchActions { get; private set; }
            public static RoutedUICommand EditIncident { get; private set; }
            public static RoutedUICommand ClearEventList { get; private set; }
            public static RoutedUICommand PrintPaperBadge { get; private set; }


            /// <summary>
            /// Only ClearEventList takes its text from a resource id; the other four commands use
            /// fixed English texts and, like the door commands, have no gestures.
            /// </summary>
            static SecurityDesk()
            {
                SecurityDesk.LaunchAction = new RoutedUICommand("Launch action", "LaunchAction", typeof(SecurityDesk));
                SecurityDesk.LaunchActions = new RoutedUICommand("Launch actions", "LaunchActions", typeof(SecurityDesk));
                SecurityDesk.EditIncident = new RoutedUICommand("Edit incident", "EditIncident", typeof(SecurityDesk));
                SecurityDesk.ClearEventList = new RoutedUICommand(TLanguage.GetString(595), "ClearEventList", typeof(SecurityDesk));
                SecurityDesk.PrintPaperBadge = new RoutedUICommand("Print paper badge", "PrintPaperBadge", typeof(SecurityDesk));
            }
        }
    }
}
