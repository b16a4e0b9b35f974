using System;

namespace Lantedor.Platform.Windows.Data.Certificates
{
    /// <summary>
    /// Certification class to handle necessary information.
    /// </summary>
    public class CertificateItem : IComparable
    {
        #region Properties

        /// <summary>
        /// Gets or sets CertificateString.
        /// </summary>
        public string CertificateString { get; private set; }

        /// <summary>
        /// Gets or sets ExpirationTime.
        /// </summary>
        public DateTime ExpirationTime { get; private set; }

        /// <summary>
        /// Gets or sets IssuedBy.
        /// </summary>
        public string IssuedBy { get; private set; }

        /// <summary>
        /// Gets or sets IssuedTo.
        /// </summary>
        public string IssuedTo { get; private set; }

        /// <summary>
        /// Gets or sets SerialNumber.
        /// </summary>
        public string SerialNumber { get; private set; }

        /// <summary>
        /// Gets or sets StartTime.
        /// </summary>
        public DateTime StartTime { get; private set; }

        /// <summary>
        /// Gets or sets Thumbprint.
        /// </summary>
        public string Thumbprint { get; private set; }

        /// <summary>
        /// Gets or sets the certificate store name.
        /// </summary>
        public string StoreName { get; private set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public CertificateItem(CertificateItem certItem)
            : this(certItem.IssuedBy, certItem.IssuedTo, certItem.StartTime, certItem.ExpirationTime,
                certItem.SerialNumber, certItem.CertificateString, certItem.Thumbprint, certItem.StoreName)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CertificateItem(string issuedBy, string issuedTo, DateTime startTime, DateTime expirationTime, string serialNumber, string certificateString, string thumbprint, string storename)
        {
            IssuedBy = issuedBy;
            IssuedTo = issuedTo;
            StartTime = startTime;
            ExpirationTime = expirationTime;
            SerialNumber = serialNumber;
            CertificateString = certificateString;
            Thumbprint = thumbprint;
            StoreName = storename;
        }
        #endregion

        /// <summary>
        /// This method is used to compare certificate expired time.
        /// </summary>
        public int CompareTo(object obj)
        {
            // A null or foreign object sorts before this item. Otherwise items order by expiration
            // date only.
            var item = obj as CertificateItem;
            if (item == null)
            {
                return 1;
            }

            return ExpirationTime.CompareTo(item.ExpirationTime);
        }
    }
}
