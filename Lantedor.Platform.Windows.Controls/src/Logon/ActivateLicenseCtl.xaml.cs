using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
using Lantedor.Platform.Interfaces.External;
using Lantedor.Platform.License;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.License;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Controls.LantedorLicense;
using Lantedor.Windows.Controls;
using Wpf = System.Windows.Controls;

using System.ServiceModel;
using Lantedor.Windows.Data;
using System.Diagnostics;
using System.Windows.Documents;
using Lantedor.Workspace;

namespace Lantedor.Platform.Windows.Controls.Logon
{
/// <summary>
/// Displays the "License Update From Lantedor" dialog.
/// </summary>
public partial class ActivateLicenseCtl
{
private IWorkspace m_workspace;
/// <summary>
/// Initializes a new instance of the <see cref="ActivateLicenseCtl"/> class.
/// </summary>
public ActivateLicenseCtl()
{
this.InitializeComponent();
}

/// <summary>
/// Initializes the control with the <see cref="IWorkspace"/> to use to get the license service.
/// </summary>
/// <param name="workspace">The <see cref="IWorkspace"/> instance.</param>
public void Initialize(IWorkspace workspace)
{
    // Every service lookup reads this field, so Initialize must run before the user can accept or
    // activate.
    m_workspace = workspace;

    try
    {
        using (var stream = DocumentsHelper.RetrieveDocument("Lantedor Software License Agreement.rtf"))
        {
        TextRange textRange = new TextRange(m_tb.Document.ContentStart, m_tb.Document.ContentEnd);
        textRange.Load(stream, DataFormats.Rtf);
        }
    }
    catch
    {
        // A failed load leaves the agreement empty, but Accept still works and the activation form
        // stays reachable.
        MessageBox.Show("Unable to retrieve the EULA document.");
    }
}

#region "Dependency Properties"
public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register("ErrorMessage", typeof(string), typeof(ActivateLicenseCtl), new PropertyMetadata(default(string)));

public static readonly DependencyProperty IsAcceptedProperty = DependencyProperty.Register("IsAccepted", typeof(bool), typeof(ActivateLicenseCtl), new PropertyMetadata(false));

public static readonly DependencyProperty IsActivatingProperty = DependencyProperty.Register("IsActivating", typeof(bool), typeof(ActivateLicenseCtl), new PropertyMetadata(false));

public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(ActivateLicenseCtl), new PropertyMetadata(false));

public static readonly DependencyProperty SucceededProperty = DependencyProperty.Register("Succeeded", typeof(bool), typeof(ActivateLicenseCtl), new PropertyMetadata(false));

public static readonly DependencyProperty SystemIdProperty = DependencyProperty.Register("SystemId", typeof(string), typeof(ActivateLicenseCtl), new PropertyMetadata(string.Empty, OnPropertySystemIdChanged));

/// <summary>
/// Gets a value indicating whether activation can be retried (get license).
/// </summary>
public bool AllowRetry
{
get;
private set;
}

/// <summary>
/// Gets an error message describing the exception that occurred.
/// </summary>
public string ErrorMessage
{
get { return (string)GetValue(ErrorMessageProperty); }
private set { SetValue(ErrorMessageProperty, value); }
}

/// <summary>
/// Indicates whether the user accepted the Lantedor Software License Agreement.
/// </summary>
public bool IsAccepted
{
get { return (bool)GetValue(IsAcceptedProperty); }
set { SetValue(IsAcceptedProperty, value); }
}

/// <summary>
/// Gets a value indicating whether the activation request was sent to Lantedor.
/// </summary>
public bool IsActivating
{
get { return (bool)GetValue(IsActivatingProperty); }
set { SetValue(IsActivatingProperty, value); }
}

/// <summary>
/// Gets a value indicating whether all the required fields are valid.
/// </summary>
public bool IsValid
{
get { return (bool)GetValue(IsValidProperty); }
set { SetValue(IsValidProperty, value); }
}

/// <summary>
/// Gets or sets a value indicating whether the activation was successful.
/// </summary>
public bool Succeeded
{
get { return (bool)GetValue(SucceededProperty); }
set { SetValue(SucceededProperty, value); }
}

/// <summary>
/// Gets or sets the System ID to use during the activation.
/// </summary>
public string SystemId
{
get { return (string)GetValue(SystemIdProperty); }
set { SetValue(SystemIdProperty, value); }
}
#endregion

#region "Methods"
/// <summary>
/// Launches the connection to Lantedor.
/// </summary>
private void Activate()
{
// Resets the message to its default so an error from an earlier attempt does not remain visible.
ClearValue(ErrorMessageProperty);
// The Activate button's style trigger disables it until the callback clears this, so a second
// request cannot start while one is pending.
this.IsActivating = true;

string systemId = SystemId;
string password = m_passwordBox.Password;

// Get the license entitlement.
ILicensingService service = m_workspace.Services.Get<ILicensingService>();
// The licence and SAM requests run independently. Only the licence callback changes the dialog's
// state.
if (service != null)
service.BeginGetLicenseFromLantedor(systemId, password, OnGetLicenseFromLantedorCompleted, null);

// Activate SAM.
var samService = m_workspace.Services.Get<ISamService>();
if (samService != null)
samService.BeginActivate(systemId, password, OnSamActivationCompleted, null);
}

/// <summary>
/// Closes the dialog.
/// </summary>
private void Close()
{
Modal.Close(this, EmoMessageBoxInput.Cancel);
}

/// <summary>
/// Closes the dialog and logs on the server.
/// </summary>
private void CloseAndConnect()
{
// Close the activation license dialog.
Close();

// Logon the server.
var service = m_workspace.Services.Get<IDirectoryService>();
if (service != null)
{
service.RetryCount = -1;
service.BeginLogOn("admin", new System.Security.SecureString(), "", false);
}
}


/// <summary>
/// Formats the given string to conform to the correct internal string format.
/// </summary>
/// <param name="systemId">The string to format.</param>
/// <returns>The output string.</returns>
private string FormatSystemId(string systemId)
{
return systemId.Replace("-", string.Empty);
}

/// <summary>
/// Called when the <see cref="SystemId"/> property has changed.
/// </summary>
private void OnSystemIdChanged()
{
Validate();
}

/// <summary>
/// Validates the form and updates the <see cref="IsValid"/> property accordingly.
/// </summary>
private void Validate()
{
string systemId = SystemId;
string password = m_passwordBox.Password;

bool isValid = false;
// Both fields must be non-empty. This also keeps a null SystemId away from FormatSystemId, which
// would throw on it.
if (!string.IsNullOrEmpty(systemId) && !string.IsNullOrEmpty(password))
{
systemId = FormatSystemId(systemId);
// Dashes are removed before counting, so only 15 or 18 remaining characters pass. For example,
// "12345-12345-12345" counts as 15 and is accepted.
isValid = (systemId.Length == 15 || systemId.Length == 18);
}

IsValid = isValid;
}

/// <summary>
/// Dependency property event handler.
/// </summary>
/// <param name="d">The dependency object.</param>
/// <param name="e">The arguments.</param>
private static void OnPropertySystemIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
{
    var ctl = d as ActivateLicenseCtl;
    // Forwards the static callback to the instance whose value changed.
    if (ctl != null)
    ctl.OnSystemIdChanged();
}

private void OnPasswordChanged(object sender, RoutedEventArgs e)
{
// PasswordBox.Password is not a dependency property, so it has no change callback and the form has
// to revalidate from this event.
Validate();
}

private void OnButtonCancelClick(object sender, RoutedEventArgs e)
{
Modal.Close(this, EmoMessageBoxInput.Cancel);
}

private void OnButtonActivateClick(object sender, RoutedEventArgs e)
{
Activate();
}

private void OnButtonDeclineClick(object sender, RoutedEventArgs e)
{
this.Close();
}

private void OnButtonAcceptClick(object sender, RoutedEventArgs e)
{
// Setting this collapses the agreement grid and shows the activation grid, so the System ID box
// can take focus.
this.IsAccepted = true;
Keyboard.Focus(this.m_tbSystemId);
}

/// <summary>
/// The callback from when RDM license retrieval completed.
/// </summary>
/// <param name="ar">The asynchronous result.</param>
private void OnGetLicenseFromLantedorCompleted(IAsyncResult ar)
{
bool success = false;
string message = null;
// The fault exceptions and ProtocolException derive from CommunicationException, so their handlers
// must stay above its handler or they would get the generic communication message.
try
{
ILicensingService service = m_workspace.Services.Get<ILicensingService>();
if (service != null)
{
string fileBinary = service.EndGetLicenseFromLantedor(ar);
// A null payload or a false result from SetLicenseToDisk leaves success false with no message, so
// the error label ends up empty.
if (fileBinary != null)
success = service.SetLicenseToDisk(fileBinary);

}
}
catch (FaultException<NotImplementedException>)
{
message = "Licence validation process not implemented.";
}
catch (FaultException<InvalidSystemIdException>)
{
message = Sentinel.Resources.TLanguage.GetString(7427);
}
catch (FaultException<InvalidPasswordException>)
{
message = Sentinel.Resources.TLanguage.GetString(7428);
}
catch (FaultException<InsuffisentPrivilegesException> ex)
{
message = ex.Message;
}
catch (FaultException<InvalidArgumentException> ex)
{
message = ex.Message;
}
catch (FaultException<InvalidValidationKeyException>)
{
message = Sentinel.Resources.TLanguage.GetString(7429);
message += Environment.NewLine;
message += Sentinel.Resources.TLanguage.GetString(7430);
}
catch (FaultException<NotConnectedException> ex)
{
message = ex.Message;
}
catch (ProtocolException)
{
message = Sentinel.Resources.TLanguage.GetString(7191);
}
catch (CommunicationException)
{
message = Sentinel.Resources.TLanguage.GetString(7192);
message += Environment.NewLine;
message += Sentinel.Resources.TLanguage.GetString(7196);
}
catch (TimeoutException)
{
message = Sentinel.Resources.TLanguage.GetString(7194);
message += Environment.NewLine;
message += Sentinel.Resources.TLanguage.GetString(7195);
}
catch (ArgumentException)
{
message = Sentinel.Resources.TLanguage.GetString(7382);
}
catch (UriFormatException)
{
message = Sentinel.Resources.TLanguage.GetString(7382);
}
catch (Exception e)
{
message = e.Message;
}
Action finishDownloading = () =>
{
IsActivating = false;
Succeeded = success;
if (success)
{
// Closing and logging on are deferred so the "license was activated" text is shown first. The
// delay is 15 * 1000 = 15000 in TimerHelper's unit.
TimerHelper.Wait(15 * 1000, CloseAndConnect);
}
else
{
// Only the failure path replaces the Activate caption. IsActivating is already false, so the
// button re-enables as long as IsValid holds.
this.m_lblActivate.Text = Sentinel.Resources.TLanguage.GetString(304);
ErrorMessage = message;
}
};

// The completion callback may run off the UI thread, and dependency properties can only be set on
// the dispatcher thread, so the UI update is marshalled there.
Dispatcher.BeginInvoke(finishDownloading);
}

/// <summary>
/// The callback from when SAM license retrieval completed.
/// </summary>
/// <param name="ar">The asynchronous result.</param>
private void OnSamActivationCompleted(IAsyncResult ar)
{
    try
    {
        ISamService service = m_workspace.Services.Get<ISamService>();
        if (service != null)
        {
            bool success = service.EndActivate(ar);
        }
    }
    catch
    {
    }
}
#endregion

#region "Sub Control Event Handlers"
/// <summary>
/// Handles the navigation in the rich text box.
/// </summary>
private void OnNavigationRequested(object sender, RequestNavigateEventArgs e)
{
// Get the URI.
string uri = e.Uri.ToString();

// Opens the link in the shell's default handler instead of inside the read-only box. Marking the
// event handled stops further routing.
Process.Start(new ProcessStartInfo(uri));

// Mark this request as handled.
e.Handled = true;
}

/// <summary>
/// Event thrown when input is entering the System ID text box.
/// </summary>
private void OnTextBoxSystemIdPreviewTextInput(object sender, TextCompositionEventArgs e)
{
e.Handled = false;
}

#endregion
}
}
