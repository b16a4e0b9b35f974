using System;
using System.ComponentModel;
using System.Windows.Media;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Interfaces.License;

namespace Lantedor.Platform.Windows.Controls.License
{
    /// <summary>
    /// One line of a licence page: an option of the licence with its value (granted, count, expiry or selection)
    /// and, for counted items, how much of it the system uses.
    /// </summary>
    public sealed class LicenseOption : INotifyPropertyChanged
    {
        private int? m_currentUsageCount;
        private int? m_maximumCount;

        public LicenseOption(string name, bool granted, ImageSource image, bool isSupported)
            : this(default(LicenseItem), name, (object)granted, image, isSupported)
        {
        }

        public LicenseOption(LicenseItem licenseItem, string name, bool granted, ImageSource image, bool isSupported)
            : this(licenseItem, name, (object)granted, image, isSupported)
        {
        }

        public LicenseOption(LicenseItem licenseItem, string name, DateTime expirationDate, ImageSource image, bool isSupported)
            : this(licenseItem, name, (object)expirationDate, image, isSupported)
        {
            ExpirationDate = expirationDate;
        }

        /// <summary>
        /// A counted option: the licensed count is the maximum until the usage is known.
        /// </summary>
        public LicenseOption(LicenseItem licenseItem, string name, int count, ImageSource image, bool isSupported)
            : this(licenseItem, name, (object)count, image, isSupported)
        {
            m_maximumCount = count;
        }

        public LicenseOption(LicenseItem licenseItem, string name, string selection, ImageSource image, bool isSupported)
            : this(licenseItem, name, (object)selection, image, isSupported)
        {
        }

        private LicenseOption(LicenseItem licenseItem, string name, object value, ImageSource image, bool isSupported)
        {
            LicenseItem = licenseItem;
            Name = name;
            Value = value;
            Image = image;
            IsSupported = isSupported;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public LicenseItem LicenseItem { get; }

        public string Name { get; }

        /// <summary>
        /// What the licence grants: a flag, a count, an expiry date or a selection.
        /// </summary>
        public object Value { get; }

        public ImageSource Image { get; }

        public bool IsSupported { get; }

        /// <summary>
        /// The expiry of a dated option; <see cref="DateTime.MaxValue"/> for the others.
        /// </summary>
        public DateTime ExpirationDate { get; } = DateTime.MaxValue;

        /// <summary>
        /// How many the system uses (null until known).
        /// </summary>
        public int? CurrentUsageCount => m_currentUsageCount;

        /// <summary>
        /// How many the licence allows; -1 for no limit, null for an option that is not counted.
        /// </summary>
        public int? MaximumCount => m_maximumCount;

        /// <summary>
        /// True when the usage is exactly at a limited maximum (one more would exceed it).
        /// </summary>
        public bool LicenseLimitReached => m_maximumCount.HasValue && m_maximumCount != -1 && m_currentUsageCount == m_maximumCount;

        /// <summary>
        /// Takes the usage and the maximum the system reports.
        /// </summary>
        public void Update(int currentUsageCount, int maximumCount)
        {
            m_currentUsageCount = currentUsageCount;
            m_maximumCount = maximumCount;
            OnPropertyChanged(nameof(CurrentUsageCount));
            OnPropertyChanged(nameof(MaximumCount));
            OnPropertyChanged(nameof(LicenseLimitReached));
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
