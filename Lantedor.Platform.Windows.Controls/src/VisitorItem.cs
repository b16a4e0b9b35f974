namespace Lantedor.Platform.Windows.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using Lantedor.Platform.Windows.Data;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// Extension of <see cref="IVisitorInfo"/>.
    /// It simplifies usage of visitor entity type in WPF applications.
    /// </summary>
    public class VisitorItem : DependencyObject, IEquatable<IVisitorInfo>, IEquatable<VisitorItem>
    {
        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores activation date that is allowed for the visitor.
        /// </summary>
        public static readonly DependencyProperty ActivationDateProperty =
            DependencyProperty.Register(nameof(ActivationDate), typeof(DateTime), typeof(VisitorItem));

        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores check-in date.
        /// </summary>
        public static readonly DependencyProperty CheckinDateProperty =
            DependencyProperty.Register(nameof(CheckinDate), typeof(DateTime), typeof(VisitorItem));

        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores check-out date.
        /// </summary>
        public static readonly DependencyProperty CheckoutDateProperty =
            DependencyProperty.Register(nameof(CheckoutDate), typeof(DateTime), typeof(VisitorItem));

        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores customfields of card holder.
        /// </summary>
        public static readonly DependencyProperty CustomFieldsProperty =
            DependencyProperty.Register(nameof(CustomFields), typeof(ICustomFieldCollection), typeof(VisitorItem));

        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores expiration date of card holder.
        /// </summary>
        public static readonly DependencyProperty ExpirationDateProperty =
            DependencyProperty.Register(nameof(ExpirationDate), typeof(DateTime), typeof(VisitorItem));

        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores expiration mode of card holder.
        /// </summary>
        public static readonly DependencyProperty ExpirationModeProperty =
            DependencyProperty.Register(nameof(ExpirationMode), typeof(ExpirationMode), typeof(VisitorItem));

        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores First name.
        /// </summary>
        public static readonly DependencyProperty FirstNameProperty =
            DependencyProperty.Register(nameof(FirstName), typeof(string), typeof(VisitorItem));

        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores guid of the card holder.
        /// </summary>
        public static readonly DependencyProperty GuidProperty =
            DependencyProperty.Register(nameof(Guid), typeof(Guid), typeof(VisitorItem));

        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores last name.
        /// </summary>
        public static readonly DependencyProperty LastNameProperty =
            DependencyProperty.Register(nameof(LastName), typeof(string), typeof(VisitorItem));

        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores name of the card holder.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register(nameof(Name), typeof(string), typeof(VisitorItem));

        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores picture of the card holder.
        /// </summary>
        public static readonly DependencyProperty PictureProperty =
            DependencyProperty.Register(nameof(Picture), typeof(Guid), typeof(VisitorItem));
        
        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores picture of the card holder.
        /// </summary>
        public static readonly DependencyProperty VisitorPictureProperty =
            DependencyProperty.Register(nameof(VisitorPicture), typeof(BitmapSource), typeof(VisitorItem));

        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores status of the card holder.
        /// </summary>
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register(nameof(Status), typeof(AccessStatus), typeof(VisitorItem));

        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores status of the card holder.
        /// </summary>
        public static readonly DependencyProperty VisitorStatusProperty =
            DependencyProperty.Register(nameof(VisitorStatus), typeof(VisitorStatus), typeof(VisitorItem));

        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores the escorts that have to accompanied by the visitor.
        /// </summary>
        public static readonly DependencyProperty EscortsProperty =
            DependencyProperty.Register(nameof(Escorts), typeof(List<Guid>), typeof(VisitorItem));

        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores if escort is mandatory.
        /// </summary>
        public static readonly DependencyProperty MandatoryEscortProperty =
            DependencyProperty.Register(nameof(MandatoryEscort), typeof(bool), typeof(VisitorItem));
        
        /// <summary>
        /// This field is using the Windows Presentation Foundation dependency property system
        /// It stores arrival date of the card holder.
        /// </summary>
        public static readonly DependencyProperty VisitDateProperty =
            DependencyProperty.Register(nameof(VisitDate), typeof(DateTime), typeof(VisitorItem));

        /// <summary>
        /// Initializes a new instance of the <see cref="VisitorItem"/> class.
        /// </summary>
        /// <param name="proxy">The proxy object to provide linked entities objects.</param>
        /// <param name="info">The struct of visitor information.</param>
        public VisitorItem(IDatastoreProxy proxy, IVisitorInfo info)
        {
            // Proxy must be assigned before UpdateValues runs, because the visitor status is
            // worked out from the proxy's entity manager; a null proxy is rejected here, so that
            // status is never left at Invalid for want of a proxy during construction.
            Guard.ArgumentNotNull(proxy, nameof(proxy));
            Proxy = proxy;
            // Info is not null-checked here; UpdateValues reads its members straight away, so a
            // null info fails on the first member access.
            UpdateValues(info);
        }

        /// <summary>
        /// Gets or sets the activation date that is allowed for the visitor.
        /// </summary>
        public DateTime ActivationDate
        {
            get
            {
                return (DateTime)GetValue(ActivationDateProperty);
            }

            set
            {
                SetValue(ActivationDateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the check-in date.
        /// </summary>
        public DateTime CheckinDate
        {
            get
            {
                return (DateTime)GetValue(CheckinDateProperty);
            }

            set
            {
                SetValue(CheckinDateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the check-out date.
        /// </summary>
        public DateTime CheckoutDate
        {
            get
            {
                return (DateTime)GetValue(CheckoutDateProperty);
            }

            set
            {
                SetValue(CheckoutDateProperty, value);
            }
        }

        /// <summary>
        /// Sets the custom fields of the cardholder.
        /// </summary>
        public ICustomFieldCollection CustomFields
        {
            set
            {
                SetValue(CustomFieldsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the expiration date of the visitor.
        /// </summary>
        public DateTime ExpirationDate
        {
            get
            {
                return (DateTime)GetValue(ExpirationDateProperty);
            }

            set
            {
                SetValue(ExpirationDateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the expiration mode of the cardholder.
        /// </summary>
        public ExpirationMode ExpirationMode
        {
            get
            {
                return (ExpirationMode)GetValue(ExpirationModeProperty);
            }

            set
            {
                SetValue(ExpirationModeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        public string FirstName
        {
            get
            {
                return (string)GetValue(FirstNameProperty);
            }

            set
            {
                SetValue(FirstNameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the guid of the cardholder.
        /// </summary>
        public Guid Guid
        {
            get
            {
                return (Guid)GetValue(GuidProperty);
            }

            set
            {
                SetValue(GuidProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        public string LastName
        {
            get
            {
                return (string)GetValue(LastNameProperty);
            }

            set
            {
                SetValue(LastNameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the cardholder.
        /// </summary>
        public string Name
        {
            get
            {
                return (string)GetValue(NameProperty);
            }

            set
            {
                SetValue(NameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the picture of the cardholder.
        /// </summary>
        public Guid Picture
        {
            get
            {
                return (Guid)GetValue(PictureProperty);
            }

            set
            {
                SetValue(PictureProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the visitor picture.
        /// </summary>
        public BitmapSource VisitorPicture
        {
            get
            {
                return (BitmapSource)GetValue(VisitorPictureProperty);
            }

            set
            {
                SetValue(VisitorPictureProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the status of the card holder.
        /// </summary>
        public AccessStatus Status
        {
            get
            {
                return (AccessStatus)GetValue(StatusProperty);
            }

            set
            {
                SetValue(StatusProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the visitor status.
        /// </summary>
        public VisitorStatus VisitorStatus
        {
            get
            {
                return (VisitorStatus)GetValue(VisitorStatusProperty);
            }

            set
            {
                SetValue(VisitorStatusProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether if escort is mandatory
        /// </summary>
        public bool MandatoryEscort
        {
            get
            {
                return (bool)GetValue(MandatoryEscortProperty);
            }

            set
            {
                SetValue(MandatoryEscortProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the escorts of the card holder.
        /// </summary>
        public List<Guid> Escorts
        {
            get
            {
                return (List<Guid>)GetValue(EscortsProperty);
            }

            set
            {
                SetValue(EscortsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the visit date of the card holder.
        /// </summary>
        public DateTime VisitDate
        {
            get
            {
                return (DateTime)GetValue(VisitDateProperty);
            }

            set
            {
                SetValue(VisitDateProperty, value);
            }
        }

        /// <summary>
        /// Gets the datastore proxy.
        /// </summary>
        protected IDatastoreProxy Proxy { get; private set; }

        #region Operators

        /// <summary>
        /// Visitor equality operator.
        /// </summary>
        /// <param name="other">The visitor to compare with.</param>
        public bool Equals(IVisitorInfo other)
        {
            // Two visitors are equal when their Guids match, whatever their names, dates or
            // status; a null argument gives false.
            return other != null && Guid == other.Guid;
        }

        /// <summary>
        /// Visitor item equality operator.
        /// </summary>
        /// <param name="other">The visitor item to compare with.</param>
        public bool Equals(VisitorItem other)
        {
            // Same rule as the IVisitorInfo overload: equality by Guid only, false for null.
            return other != null && Guid == other.Guid;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Updates the properties of the instance with the values contained in the struct.
        /// </summary>
        /// <param name="info">The struct of complete visitor information.</param>
        public void UpdateValues(IVisitorInfo info)
        {
            Guid = info.Guid;
            Name = info.Name;
            FirstName = info.FirstName;
            LastName = info.LastName;
            ActivationDate = info.ActivationDate;
            ExpirationDate = info.ExpirationDate;
            VisitDate = info.VisitDate;
            ExpirationMode = info.ExpirationMode;
            // Info must also implement ISupportPicture; otherwise this cast throws
            // InvalidCastException and the remaining properties are not updated.
            Picture = ((ISupportPicture)info).Picture;
            // The thumbnail is kept only when it is a BitmapSource; any other image type, or no
            // thumbnail, leaves VisitorPicture null.
            VisitorPicture = ((ISupportPicture)info).GetThumbnail() as BitmapSource;
            CheckinDate = info.CheckinDate;
            CheckoutDate = info.CheckoutDate;
            // Status comes from the cardholder access state alone, and is Valid when info is not
            // an IBOCardholder.
            Status = RetrieveAccessStatus(info);
            // The visitor status reads the access state again itself, so it does not depend on
            // Status having been set on the line above.
            VisitorStatus = RetrieveVisitorStatus(info, Proxy);
            // The dependency property is registered without metadata, so its default is null; the
            // list is created on first use and reused by later calls.
            if (Escorts == null)
            {
                Escorts = new List<Guid>();
            }
            else
            {
                Escorts.Clear();
            }

            // Guid.Empty marks an unused escort slot, so only assigned escorts are added to the
            // list.
            if (info.Escort != Guid.Empty)
            {
                Escorts.Add(info.Escort);
            }

            if (info.Escort2 != Guid.Empty)
            {
                Escorts.Add(info.Escort2);
            }

            // MandatoryEscort is reset first so it can only be true when at least one escort is
            // present; with no escorts the flag from info is ignored.
            MandatoryEscort = false;
            if (Escorts.Any())
            {
                MandatoryEscort = info.MandatoryEscort;
            }

            // CustomFields has a setter only; the value is stored in the dependency property and
            // read back through the property system or bindings.
            CustomFields = info.CustomFields;
        }
        
        /// <summary>
        /// Returns the access state that the datastore computed for the cardholder behind the
        /// visitor, with Valid as the fallback.
        /// </summary>
        private static AccessStatus RetrieveAccessStatus(IVisitorInfo info)
        {
            // Fallback when info carries no cardholder data, for example a plain IVisitorInfo.
            var value = AccessStatus.Valid;

            // Visitor status is computed by the datastore based on card holder linked to the visitor.
            var visitor = info as IBOCardholder;
            if (visitor != null)
            {
                value = visitor.AccessStatus;
            }

            return value;
        }

        /// <summary>
        /// Works out a display status from the access state, the first credential and the
        /// expiration mode; every path that matches no rule keeps Invalid.
        /// </summary>
        private static VisitorStatus RetrieveVisitorStatus(IVisitorInfo info, IDatastoreProxy proxy)
        {
            // Invalid is returned when the proxy is null, when info is not an IBOCardholder, or
            // when the access state is none of Active, Valid or Disabled.
            var status = VisitorStatus.Invalid;
            if (proxy != null)
            {
                // Visitor status is computed by the datastore based on card holder linked to the visitor.
                var visitor = info as IBOCardholder;
                if (visitor != null)
                {
                    var access = RetrieveAccessStatus(info);
                    // Only Active, Valid and Disabled are handled; any other access state leaves
                    // the status at Invalid.
                    switch (access)
                    {
                        case AccessStatus.Active:
                        case AccessStatus.Valid:
                            {
                                var credentials = visitor.Credentials;
                                // A cardholder without any credential is reported as NoCredential
                                // regardless of its expiration mode.
                                if (credentials.Count == 0)
                                {
                                    status = VisitorStatus.NoCredential;
                                }
                                else
                                {
                                    // Only the first credential is looked up; further credentials
                                    // do not affect the result.
                                    var credential = proxy.EntityManager.GetEntity<IBOCredential>(credentials[0]);
                                    // A credential Guid that the entity manager cannot resolve is
                                    // treated like having no credential.
                                    if (credential == null)
                                    {
                                        status = VisitorStatus.NoCredential;
                                    }
                                    else
                                    {
                                        // The credential must carry the same access state as the
                                        // cardholder; for example an Active cardholder whose first
                                        // credential is Valid is reported as InvalidCredential.
                                        if (access != credential.AccessStatus)
                                        {
                                            status = VisitorStatus.InvalidCredential;
                                        }
                                        else
                                        {
                                            // With matching credential, the expiration mode
                                            // decides: Immediate or UponFirstUse gives Disabled,
                                            // OnDateTime or WithinTimePeriod gives Active.
                                            switch (visitor.ExpirationMode)
                                            {
                                                case ExpirationMode.Unspecified:
                                                    status = access == AccessStatus.Disabled
                                                                 ? VisitorStatus.Active
                                                                 : VisitorStatus.None;
                                                    break;
                                                // Immediate and UponFirstUse map to Disabled here
                                                // even though the access state is Active or Valid.
                                                case ExpirationMode.Immediate:
                                                case ExpirationMode.UponFirstUse:
                                                    status = VisitorStatus.Disabled;
                                                    break;
                                                // Date based and period based expiry map to Active
                                                // while the access state is Active or Valid.
                                                case ExpirationMode.OnDateTime:
                                                case ExpirationMode.WithinTimePeriod:
                                                    status = VisitorStatus.Active;
                                                    break;
                                            }
                                        }
                                    }
                                }

                                // This switch has no default, so an expiration mode that is not
                                // listed keeps the status at Invalid.
                                break;
                            }

                        // For a disabled cardholder the credentials are not inspected at all; only
                        // the expiration mode is used.
                        case AccessStatus.Disabled:
                            {
                                switch (visitor.ExpirationMode)
                                {
                                    // Immediate and UponFirstUse expiry are shown as Disabled
                                    // rather than as an expired date.
                                    case ExpirationMode.Immediate:
                                    case ExpirationMode.UponFirstUse:
                                        status = VisitorStatus.Disabled;
                                        break;
                                    // Unspecified, OnDateTime and WithinTimePeriod expiry are
                                    // shown as DateExpired when access is disabled.
                                    case ExpirationMode.Unspecified:
                                    case ExpirationMode.OnDateTime:
                                    case ExpirationMode.WithinTimePeriod:
                                        status = VisitorStatus.DateExpired;
                                        break;
                                }

                                // As above, an expiration mode outside the listed cases leaves the
                                // status at Invalid.
                                break;
                            }
                    }
                }
            }

            // The result is only a display value; it is not written back to the datastore.
            return status;
        }

        #endregion
    }
}
