using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Joystick;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// An interface to be implemented by the control which will host the keyboard service
    /// </summary>
    public interface ICctvKeyboardCallback
    {
        /// <summary>
        /// Logs in the Keyboard
        /// </summary>
        /// <param name="pinNumber">Login information</param>
        /// <param name="password">Password</param>
        /// <returns>BOOL(True for success, false otherwise)</returns>
        bool OnKeyboardLogin(string pinNumber, string password);

        /// <summary>
        /// Lost the attribution of the keyboard
        /// </summary>
        /// <returns>BOOL(True for success, false otherwise)</returns>
        bool OnKeyboardLogout();

        /// <summary>
        /// Keyboard Disconnected
        /// </summary>
        void OnKeyboardDisconnected();


        /// <summary>
        /// Transmit unknown command to keyboard
        /// </summary>
        /// <param name="data">Data to transmit</param>
        /// <param name="dataSize">Size of the buffer</param>
        void OnTransmitToKeyboard(ref byte[] data, uint dataSize);


        /// <summary>
        /// Handle Matrix command type
        /// </summary>
        /// <param name="commandCode">Code of the command</param>
        /// <param name="arg1">Data argument from the command</param>
        /// <param name="arg2">Data argument from the command</param>
        void OnMatrixCommand(MatrixCommand commandCode, int arg1, int arg2);

        /// <summary>
        /// Handle PTZ command
        /// </summary>
        /// <param name="commandTypeCode">Code of the command</param>
        /// <param name="arg1">Data argument from the command</param>
        /// <param name="arg2">Data argument from the command</param>
        /// <param name="cameraNumber">Camera number</param>
        void OnPTZCommand(PtzCommandType commandTypeCode, int arg1, int arg2, int cameraNumber);

        /// <summary>
        /// Method used to validate if a given ID is valid for a provided type
        /// </summary>
        /// <param name="id"></param>
        /// <param name="typeOfIdToCheck"></param>
        /// <param name="valid"></param>
        /// <returns></returns>
        bool IsIDValidForGivenType(uint id, EntityType typeOfIdToCheck, out bool valid);

        /// <summary>
        /// Method call when bad matrix command has been recieved
        /// </summary>
        /// <param name="data"></param>
        /// <param name="dataSize"></param>
        bool OnBadMatrixCommand(ref byte[] data, uint dataSize);

        /// <summary>
        /// Method call when bad ptz command has been received
        /// </summary>
        /// <param name="data"></param>
        /// <param name="dataSize"></param>
        bool OnBadPTZCommand(ref byte[] data, uint dataSize);
    }

    /// <summary>
    /// A service which provides information about the keyboard protocols available
    /// and allows to connect and disconnect to the CCTV Keyboards
    /// </summary>
    public interface ICctvKeyboardService : Workspace.Services.IService, Workspace.IWorkspaceExtension
    {
        /// <summary>
        /// Indicates whether or not the CCTV keyboard is connected.
        /// </summary>
        bool IsConnected { get; set; }

        /// <summary>
        /// Returns a list of the CCTV keyboard protocols available.
        /// </summary>
        System.Collections.Generic.IList<Cctv.IKeyboardProtocol> KeyboardProtocols { get; }

        /// <summary>
        /// Returns a string containing the info related to the last command received from the keyboard.
        /// </summary>
        string LastCmdReceived { get; set; }

        /// <summary>
        /// Establishes the connection to the CCTV Keyboard
        /// </summary>
        /// <param name="keyboardProtocolGuid">Keyboard protocol id to build</param>
        void ConnectKeyboard(Guid keyboardProtocolGuid);

        /// <summary>
        /// Disconnects the CCTV Keyboard
        /// </summary>
        void DisconnectKeyboard();

        /// <summary>
        /// Update the keyboard service tile context
        /// </summary>
        /// <param name="applicationGuid">Guid of the application</param>
        /// <param name="monitorId">Monitor number</param>
        /// <param name="tileId">Tile number of the context</param>
        /// <param name="contentId">Content of the tile</param>
        /// <param name="contentEntityType">Entity type of the content</param>
        /// <param name="numberOfTiles"></param>
        /// <param name="videoMode"></param>
        void UpdateTileContext(Guid applicationGuid, Int32 monitorId, Int32 tileId, Int32 contentId, EntityType contentEntityType, Int32 numberOfTiles, Sentinel.Common.Config.Enumerations.VideoMode videoMode);
    }

    /// <summary>
    /// Common contract for the CCTV keyboard implementations, the bridge and the USB variant. It
    /// holds the current camera, monitor, tile and application context, and raw keyboard bytes
    /// arrive through OnReceiveFromKeyboard.
    /// </summary>
    public interface ICctvKeyboard : IDisposable
    {
        /// <summary>
        /// Attempts to forward a command to a keyboard
        /// </summary>
        /// <param name="data">Array of characters</param>
        /// <param name="dataSize">Size of the array of characters</param>
        void OnReceiveFromKeyboard(byte[] data, uint dataSize);

        /// <summary>
        /// Write-only. The keyboard's address is assigned by the host and is never read back
        /// through this interface.
        /// </summary>
        int Address { set; }
        /// <summary>
        /// Camera number currently selected from the keyboard. Commands act on this camera unless
        /// they name another.
        /// </summary>
        int CameraNumber { get; set; }
        /// <summary>
        /// Monitor number in the keyboard's current context.
        /// </summary>
        int MonitorNumber { get; set; }
        /// <summary>
        /// Application number in the keyboard's current context. It is kept with the monitor and
        /// tile to identify the target view.
        /// </summary>
        int ApplicationNumber { get; set; }
        /// <summary>
        /// Tile within the current monitor that keyboard commands act on. It should stay below
        /// NumberOfTiles.
        /// </summary>
        int TileNumber { get; set; }
        /// <summary>
        /// Switches keyboard commands between live and playback handling.
        /// </summary>
        bool KeyboardInPlaybackMode { get; set; }
        /// <summary>
        /// Tile count of the current layout. It bounds the valid values of TileNumber.
        /// </summary>
        int NumberOfTiles { get; set; }
    }

    /// <summary>
    /// Extends ICctvKeyboard.
    /// </summary>
    public interface ICctvKeyboardBridge : ICctvKeyboard
    {
        /// <summary>
        /// Occurs when a bad matrix command is received.
        /// </summary>
        event EventHandler<KeyboardDataEventArgs> BadMatrixCommandReceived;

        /// <summary>
        /// Occurs when a bad ptz command is received.
        /// </summary>
        event EventHandler<KeyboardDataEventArgs> BadPtzCommandReceived;

        /// <summary>
        /// Occurs when a command is received.
        /// </summary>
        event EventHandler<KeyboardDataEventArgs> CommandDataReceived;

        /// <summary>
        /// Occurs when the keyboard disconnected.
        /// </summary>
        event EventHandler Disconnected;

        /// <summary>
        /// Occurs when a keyboard id validation is requested.
        /// </summary>
        event EventHandler<KeyboardIdValidationEventArgs> IdValidationRequested;

        /// <summary>
        /// Occurs when a PTZ command is received.
        /// </summary>
        event EventHandler<KeyboardPtzCommandReceivedEventArgs> PtzCommandReceived;

        /// <summary>
        /// Occurs when a matrix command is received.
        /// </summary>
        event EventHandler<KeyboardMatrixCommandReceivedEventArgs> MatrixCommandReceived;

        /// <summary>
        /// Gets the linked joystick.
        /// </summary>
        Guid LinkedJoystick { get; }

        /// <summary>
        /// Builds the keyboard communication protocol
        /// </summary>
        /// <param name="protocolGuidToBuild">The protocol guid to when</param>
        void BuildKeyboardProtocol(Guid protocolGuidToBuild);

        /// <summary>
        /// Destroys the keyboard communication protocol
        /// </summary>
        /// <param name="protocolId">The protocol id</param>
        void DisconnectKeyboardProtocol(Guid protocolId);

        /// <summary>
        /// Returns the usb connection parameter vendor id.
        /// </summary>
        int GetCctvKeyboardUsbConnectionParameterVendorId();

        /// <summary>
        /// Returns the usb connection parameter product id.
        /// </summary>
        int GetCctvKeyboardUsbConnectionParameterProductId();

        /// <summary>
        /// Initializes the CCTV keyboard bridge
        /// </summary>
        /// <param name="cctvKeyboardClientServiceHost"></param>
        void Initialize(string cctvKeyboardClientServiceHost);

        /// <summary>
        /// Indicates that the CCTV keyboard was connected.
        /// </summary>
        void OnUsbDeviceConnected();

        /// <summary>
        /// Indicates that the CCTV keyboard was disconnected.
        /// </summary>
        void OnUsbDeviceDisconnected();

        /// <summary>
        /// Sets the joystick.
        /// </summary>
        /// <param name="joystick"></param>
        void SetJoystick(IJoystick joystick);
    }

    /// <summary>
    /// Extends ICctvKeyboard. Specializes in usb type connection with the keyboard
    /// </summary>
    public interface ICctvKeyboardUsb : ICctvKeyboard
    {
        /// <summary>
        /// USB vendor id
        /// </summary>
        int VendorId { get; }

        /// <summary>
        /// USB product id
        /// </summary>
        int ProductId { get; }

        /// <summary>
        /// LinkedJoystick
        /// </summary>
        Guid LinkedJoystick { get; }

        /// <summary>
        /// Sets the joystick
        /// </summary>
        /// <param name="joystick"></param>
        void SetJoystick(IJoystick joystick);

        /// <summary>
        /// Method called when the keyboard is connected
        /// </summary>
        void OnKeyboardConnected();

        /// <summary>
        /// Method called when the keyboard is disconnected
        /// </summary>
        void OnKeyboardDisconnected();
    }
}
