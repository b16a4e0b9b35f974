using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.VideoSurveillance.Common.Enumerations;
using Lantedor.VideoSurveillance.Interfaces.Services;

namespace Lantedor.VideoSurveillance.Interfaces.Cctv
{
    /// <summary>
    /// This interface defines the capabilities of a CCTV keyboard controller
    /// </summary>
    public interface IKeyboardProtocol : IDisposable
    {
        /// <summary>
        /// True when connection is up and no communication error have been registered.
        /// </summary>        
        bool IsConnected { get; }

        /// <summary>
        /// Returns the Settings view to embed in the IKeyboardProvider panel.
        /// </summary>
        IKeyboardProtocolSettingsView SettingsView { get; }

        #region Implementation of IProtocol

        /// <summary>
        /// This event is fired when IsConnected is set to a new different value.
        /// </summary>
        event EventHandler<EventArgs> IsConnectedChanged;

        /// <summary>
        /// Protocol Unique Identifier.
        /// </summary>
        Guid Identifier { get; }

        /// <summary>
        /// Protocol name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// This flag indicates how this keyboard controller will be connected to the site network.
        /// </summary>
        CctvConnectionType ConnectionType { get; }

        /// <summary>
        /// Loads the configuration. Called before Connect once by the CctvService
        /// </summary>
        /// <param name="serializedXml">Serialized XML of the keyboard configuration.</param>
        void LoadSettings(string serializedXml);


        /// <summary>
        /// Tells the CCTV keyboard controller to establish a connection with the site network.
        /// The keyboard controller built in must be bridged with the site network.
        /// </summary>
        /// <param name="keyboardBridge">A bridge used to control serial or tcp connection</param>
        void Connect(ICctvKeyboardBridge keyboardBridge);

        /// <summary>
        /// This the first method called. This is a good place to initialize UI resources, parameters
        /// and localization.
        /// </summary>
        void Initialize(IWorkspace workspace);

        /// <summary>
        /// Build a new CCTV keyboard implementation
        /// </summary>
        /// <param name="callback">The callback to be notified of events</param>
        /// <returns></returns>
        ICctvKeyboard BuildKeyboard(ICctvKeyboardCallback callback);

        /// <summary>
        /// Gets the serialized settings.
        /// </summary>
        /// <returns>The protocol settings in xml format.</returns>
        string GetSettings();

        /// <summary>
        /// Tells the CCTV keyboard controller to disconnect from the site network.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Reload the settings portion of the keyboard controller.
        /// </summary>
        void ReloadSettingsView();

        #endregion
    }

    /// <summary>
    /// This interface defines the interface to save and load protocol settings.
    /// It also provides method to create new protocol settings.
    /// </summary>
    public interface IKeyboardProtocolSetting
    {
        /// <summary>
        /// Serializes the keyboard protocol settings.
        /// </summary>
        /// <returns>The keyboard protocol settings parameters saved in a string.</returns>
        string Serialize();

        /// <summary>
        /// Deserializes the keyboard protocol settings.
        /// </summary>
        /// <param name="settings">The keyboard protocol settings parameters saved in a string.</param>
        void Deserialize(string settings);
    }

    /// <summary>
    /// This interface is implemented by controls provided by protocol library. These controls are  
    /// embedded in the protocol creation and configuration dialog box for CCTV keyboards. 
    /// This is to allow the user to customize the settings of the protocol.
    /// Note: MODIFIED event cannot just be fired each time a value on page has been modified because it'll cause a
    /// Equality verification that will call GetSetting to verify if we changed a setting to new value or we retrieve
    /// our old value (to revert the modification)
    /// </summary>
    public interface IKeyboardProtocolSettingsView
    {
        /// <summary>
        /// This event must be fired by the protocol setting control when entities used to drive the protocol are modified.
        /// The modified event must not be fired unless a user modification has been validated, i.e.
        /// ApplySettings has been hit and new settings have overwritten old ones.
        /// <example>setting view is opened, Modified = false, setting view is closed; user is prompted of unsaved settings</example>
        /// <example>setting view is opened, Modified = false, user modification, setting view is closed; user is prompted of unsaved settings</example>
        /// <example>setting view is opened, Modified = false, user modification, apply, setting view is saved, user is not prompted of unsaved settings</example>
        /// <example>setting view is opened, Modified = false, user modification, cancel, setting view is saved, user is not prompted of unsaved settings</example>
        /// </summary>
        event EventHandler<EventArgs> Modified;
    }
}
