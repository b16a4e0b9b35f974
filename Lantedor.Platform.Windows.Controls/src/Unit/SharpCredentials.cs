/*
 * Holds the control port, login and HTTPS choice used for a connection.
 */
using Lantedor.Security.Cryptography;
using System.Runtime.Serialization;

namespace Lantedor.Platform.Windows.Controls.Unit;

public sealed class SharpCredentials
{
    public ushort ControlPort { get; set; }


    public string Password { get; set; }


    public bool UseHttpsConnection { get; set; }


    public string Username { get; set; }


    /// <summary>
    /// After deserialization the stored password is decrypted in place, so the property holds the
    /// decrypted text once loaded; a null or blank password is left as is.
    /// </summary>
    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
        if (!string.IsNullOrWhiteSpace(Password))
        {
            Password = AesEncryptor.Default.Decrypt(Password);
        }
    }
}
