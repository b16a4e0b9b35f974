// Stand-in for the host platform's credentials handed from one application to another (a user and an optional
// supervisor). Each credential is written as its kind (0 none, 1 user name and password, 2 integrated, 3 token)
// followed by its fields.
using System;
using System.IO;
using System.Text;
using Lantedor.Platform.Interfaces.Security;

namespace Lantedor.Platform.Security.Credentials
{
    public static class CrossApplicationCredentials
    {
        public static byte[] ToByteArray(ILoginCredential userCredential, ILoginCredential supervisorCredential)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream, Encoding.UTF8))
            {
                Write(writer, userCredential);
                Write(writer, supervisorCredential);
                writer.Flush();
                return stream.ToArray();
            }
        }

        public static void FromByteArray(byte[] bytes, out ILoginCredential userCredential, out ILoginCredential supervisorCredential)
        {
            using (var reader = new BinaryReader(new MemoryStream(bytes), Encoding.UTF8))
            {
                userCredential = Read(reader);
                supervisorCredential = Read(reader);
            }
        }

        private static void Write(BinaryWriter writer, ILoginCredential credential)
        {
            switch (credential)
            {
                case null:
                    writer.Write((byte)0);
                    break;
                case LoginCredentials login:
                    writer.Write((byte)1);
                    writer.Write(login.Username ?? string.Empty);
                    writer.Write(login.Password?.ToUnsecureString() ?? string.Empty);
                    writer.Write(login.Domain ?? string.Empty);
                    writer.Write(login.IsWindowsAccount);
                    break;
                case IntegratedCredentials _:
                    writer.Write((byte)2);
                    break;
                case SecurityCenterCredentials token:
                    writer.Write((byte)3);
                    writer.Write(token.Token ?? string.Empty);
                    break;
                default:
                    throw new NotSupportedException(credential.GetType().FullName);
            }
        }

        private static ILoginCredential Read(BinaryReader reader)
        {
            switch (reader.ReadByte())
            {
                case 0: return null;
                case 1: return new LoginCredentials(reader.ReadString(), reader.ReadString().ToSecureString(), reader.ReadString(), reader.ReadBoolean());
                case 2: return IntegratedCredentials.Current;
                case 3: return new SecurityCenterCredentials(reader.ReadString());
                default: throw new InvalidDataException("Unknown credential kind");
            }
        }
    }
}
