/*
 * Holds the data behind authentication views in two WPF dependency-object types.
 * DomainTreeViewItem is a tree node that links to its children through the Child collection and to
 * its parent through Parent, and carries expansion state and per-domain settings.
 * ServerCertificateItem pairs a server Guid and name with an X509 certificate and a validity flag.
 * Most values are dependency properties, so bound controls see changes, but Id and
 * ServerCertificate are plain properties that send no change notice. No code here keeps Parent and
 * Child in step, so whoever adds a child must also set its Parent.
 */
namespace Lantedor.Platform.Windows.Controls.Authentication
{
    public class DomainTreeViewItem : System.Windows.DependencyObject
    {
        /// <summary>
        /// Gives the node its own empty Child collection and sets IsExpanded to true, so it can
        /// take children at once and a bound tree shows it opened.
        /// </summary>
        public DomainTreeViewItem(System.Guid id, string url, string domain, string relyingParty) {
            Id = id;
            Url = url;
            Domain = domain;
            RelyingParty = relyingParty;
            Child = new System.Collections.ObjectModel.ObservableCollection<DomainTreeViewItem>();
            IsExpanded = true;
        }
        /// <summary>
        /// Sets only Domain, so Child stays null, IsExpanded stays false and Id stays Guid.Empty;
        /// code that walks Child must check for null on nodes built this way.
        /// </summary>
        public DomainTreeViewItem(string domain) {
            Domain = domain;
        }
        public System.Collections.ObjectModel.ObservableCollection<DomainTreeViewItem> Child {
            get {
                return (System.Collections.ObjectModel.ObservableCollection<DomainTreeViewItem>)GetValue(ChildProperty);
            }
            set {
                SetValue(ChildProperty, value);
            }
        }
        /// <summary>
        /// Registered without metadata, so the default is null; each instance has to assign its own
        /// collection, because a collection given as the registered default would be one object
        /// shared by every node.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ChildProperty = System.Windows.DependencyProperty.Register("Child", typeof(System.Collections.ObjectModel.ObservableCollection<DomainTreeViewItem>), typeof(DomainTreeViewItem));
        public string Domain {
            get {
                return (string)GetValue(DomainProperty);
            }
            set {
                SetValue(DomainProperty, value);
            }
        }
        /// <summary>
        /// The string properties default to string.Empty, so an unset value reads as empty rather
        /// than null, yet a constructor argument of null is stored as null.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DomainProperty = System.Windows.DependencyProperty.Register("Domain", typeof(string), typeof(DomainTreeViewItem), new System.Windows.PropertyMetadata(string.Empty));
        /// <summary>
        /// A plain auto-property, so setting Id after binding does not update the view.
        /// </summary>
        public System.Guid Id { get; set; }
        public bool IsExpanded {
            get {
                return (bool)GetValue(IsExpandedProperty);
            }
            set {
                SetValue(IsExpandedProperty, value);
            }
        }
        /// <summary>
        /// Defaults to false; only the full constructor changes this to true.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsExpandedProperty = System.Windows.DependencyProperty.Register("IsExpanded", typeof(bool), typeof(DomainTreeViewItem), new System.Windows.PropertyMetadata(false));
        public bool IsPassiveAuthentication {
            get {
                return (bool)GetValue(IsPassiveAuthenticationProperty);
            }
            set {
                SetValue(IsPassiveAuthenticationProperty, value);
            }
        }
        public static readonly System.Windows.DependencyProperty IsPassiveAuthenticationProperty = System.Windows.DependencyProperty.Register("IsPassiveAuthentication", typeof(bool), typeof(DomainTreeViewItem), new System.Windows.PropertyMetadata(false));
        /// <summary>
        /// Null by default, so a root node and any node whose parent was never assigned both read
        /// null here.
        /// </summary>
        public DomainTreeViewItem Parent {
            get {
                return (DomainTreeViewItem)GetValue(ParentProperty);
            }
            set {
                SetValue(ParentProperty, value);
            }
        }
        /// <summary>
        /// Stores a reference to another node, so a child holds its parent while that parent's
        /// Child collection holds the child.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ParentProperty = System.Windows.DependencyProperty.Register("Parent", typeof(DomainTreeViewItem), typeof(DomainTreeViewItem));
        public string RelyingParty {
            get {
                return (string)GetValue(RelyingPartyProperty);
            }
            set {
                SetValue(RelyingPartyProperty, value);
            }
        }
        public static readonly System.Windows.DependencyProperty RelyingPartyProperty = System.Windows.DependencyProperty.Register("RelyingParty", typeof(string), typeof(DomainTreeViewItem), new System.Windows.PropertyMetadata(string.Empty));
        public string Title {
            get {
                return (string)GetValue(TitleProperty);
            }
            set {
                SetValue(TitleProperty, value);
            }
        }
        public static readonly System.Windows.DependencyProperty TitleProperty = System.Windows.DependencyProperty.Register("Title", typeof(string), typeof(DomainTreeViewItem), new System.Windows.PropertyMetadata(string.Empty));
        public string Url {
            get {
                return (string)GetValue(UrlProperty);
            }
            set {
                SetValue(UrlProperty, value);
            }
        }
        public static readonly System.Windows.DependencyProperty UrlProperty = System.Windows.DependencyProperty.Register("Url", typeof(string), typeof(DomainTreeViewItem), new System.Windows.PropertyMetadata(string.Empty));
        public string WSTrustFederationReplyUrl {
            get {
                return (string)GetValue(WSTrustFederationReplyUrlProperty);
            }
            set {
                SetValue(WSTrustFederationReplyUrlProperty, value);
            }
        }
        public static readonly System.Windows.DependencyProperty WSTrustFederationReplyUrlProperty = System.Windows.DependencyProperty.Register("WSTrustFederationReplyUrl", typeof(string), typeof(DomainTreeViewItem), new System.Windows.PropertyMetadata(string.Empty));
    }
    public class ServerCertificateItem : System.Windows.DependencyObject
    {
        public ServerCertificateItem() { }
        public bool IsValid {
            get {
                return (bool)GetValue(IsValidProperty);
            }
            set {
                SetValue(IsValidProperty, value);
            }
        }
        /// <summary>
        /// Defaults to false, so a certificate item counts as not valid until IsValid is set to
        /// true.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsValidProperty = System.Windows.DependencyProperty.Register("IsValid", typeof(bool), typeof(ServerCertificateItem), new System.Windows.PropertyMetadata(false));
        public System.Guid Server {
            get {
                return (System.Guid)GetValue(ServerProperty);
            }
            set {
                SetValue(ServerProperty, value);
            }
        }
        /// <summary>
        /// An unset server reads as Guid.Empty.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ServerProperty = System.Windows.DependencyProperty.Register("Server", typeof(System.Guid), typeof(ServerCertificateItem), new System.Windows.PropertyMetadata(System.Guid.Empty));
        public string ServerName {
            get {
                return (string)GetValue(ServerNameProperty);
            }
            set {
                SetValue(ServerNameProperty, value);
            }
        }
        public static readonly System.Windows.DependencyProperty ServerNameProperty = System.Windows.DependencyProperty.Register("ServerName", typeof(string), typeof(ServerCertificateItem), new System.Windows.PropertyMetadata(string.Empty));
        /// <summary>
        /// A plain property with no change notice, unlike the other members, so replacing the
        /// certificate does not refresh bindings on it.
        /// </summary>
        public System.Security.Cryptography.X509Certificates.X509Certificate2 ServerCertificate { get; set; }
        /// <summary>
        /// Lets a list or combo box with no template show the server name; it returns null if
        /// ServerName was set to null.
        /// </summary>
        public override string ToString() {
            return ServerName;
        }
    }
}
