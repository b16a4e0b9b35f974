/*
 * Holds the endpoint and login data used to reach one VertX unit, and exposes its IP both as the
 * UniqueID and as the single entry of Addresses. The shorter constructors chain into the
 * six-argument one, which fills gaps with empty strings, no translated host IP and secure mode
 * off. Clone and ToString read the same fields back out.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;


namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.VertXInfo
{
    /// <summary>
    /// VertXExtensionConnectionInfo holds all the informations that the Device Extension needs to connect to the HID units
    /// </summary>
    public class VertXExtensionConnectionInfo : DeviceExtensionConnectionInfo, IReachableByIPUnitConnectionInfo
    {
        /// <summary>
        /// The main constructor overwrites these empty defaults with whatever is passed, including
        /// null. The translated host IP is the exception: it keeps its empty value when null is
        /// passed.
        /// </summary>
        private string m_sSharedSeed = string.Empty;
        private string m_sPassword = string.Empty;
        private string m_sTranslatedHostIP = string.Empty; //for DHCP
        private string m_sUsername = string.Empty;
        private bool m_secureMode;

        /// <summary>
        /// Gets / sets the password used to connect to the unit
        /// </summary>
        public string Password
        {
            get { return m_sPassword; }
            set { m_sPassword = value; }
        }

        /// <summary>
        /// Read-only: the shared seed can only be set through a constructor.
        /// </summary>
        public string SharedSeed
        {
            get { return m_sSharedSeed; }
        }

        /// <summary>
        /// Gets / sets the translated host IP
        /// </summary>
        public string TranslatedHostIP
        {
            get { return m_sTranslatedHostIP; }
            set { m_sTranslatedHostIP = value; }
        }

        /// <summary>
        /// Gets / sets the username used to connect to the unit
        /// </summary>
        public string Username
        {
            get { return m_sUsername; }
            set { m_sUsername = value; }
        }

        public bool SecureMode
        {
            get { return m_secureMode; }
            set { m_secureMode = value; }
        }

        public IEnumerable<ReachableByIPUnitConnectionInfo> Addresses
        {
            get
            {
                // The iterator runs when the sequence is enumerated, so it reads EndPoint at that
                // moment, not when the property is fetched.
                yield return new ReachableByIPUnitConnectionInfo.IpAddressUnitConnectionInfo(EndPoint.Address);
            }
        }

        public override string UniqueID
        {
            // Only the address forms the ID, so two endpoints that differ only by port get the
            // same UniqueID.
            get { return EndPoint.Address.ToString(); }
        }

        public VertXExtensionConnectionInfo(IPEndPoint ipEndPoint, string username, string password, string sharedSeed)
            : this(ipEndPoint, username, password, sharedSeed, null, false)
        {
        }

        public VertXExtensionConnectionInfo()
            : this(new IPEndPoint(IPAddress.Any, 0))
        {
        }

        public VertXExtensionConnectionInfo(IPEndPoint ipEndPoint, string username, string password, string sharedSeed, string translatedHostIP, bool secureMode)
        {
            EndPoint = ipEndPoint;

            m_sUsername = username;
            m_sPassword = password;
            m_sSharedSeed = sharedSeed;
            if (translatedHostIP != null)
            {
                m_sTranslatedHostIP = translatedHostIP;
            }
            m_secureMode = secureMode;
            
        }

        public VertXExtensionConnectionInfo(IPEndPoint ipEndPoint)
            : this(ipEndPoint, string.Empty, string.Empty, string.Empty)
        {

        }

        public override object Clone()
        {
            // A new IPEndPoint is built so the clone does not share the endpoint instance with
            // this object.
            return new VertXExtensionConnectionInfo(new IPEndPoint(EndPoint.Address, EndPoint.Port), Username, Password, SharedSeed, TranslatedHostIP, SecureMode);
        }

        public override string ToString()
        {
            // Masking example: the seed "abcdef" gives six stars, and its first and last
            // characters are then placed around them, giving "a******f". A seed of two characters
            // or fewer shows only stars of its own length, and a null seed shows ten stars.
            string maskedShareSeed = new string('*', SharedSeed == null ? 10 : SharedSeed.Length);

            if (SharedSeed != null && SharedSeed.Length > 2)
            {
                maskedShareSeed = string.Format("{0}{1}{2}", SharedSeed[0], maskedShareSeed, SharedSeed[SharedSeed.Length - 1]);
            }

            string ep = EndPoint != null ? EndPoint.Address.ToString() : " < undefined > ";

            // The password is left out of this text.
            return string.Format("Unit IP: {0}, username: {1}, sharedseed: {2}, translated host IP: {3}," +
                " secure mode: {4}", ep, Username, maskedShareSeed, TranslatedHostIP, SecureMode);
        }

    }

}
