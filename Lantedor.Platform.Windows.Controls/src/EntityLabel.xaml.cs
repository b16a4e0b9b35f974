using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Threading;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Data;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Interfaces;

namespace Lantedor.Platform.Windows.Controls;

public class EntityLabel : ContentControl, IComponentConnector
{
    public static readonly Regex DefaultGuidRegex =
        new Regex("(\\{)?[0-9A-F]{8}\\-[0-9A-F]{4}\\-[0-9A-F]{4}\\-[0-9A-F]{4}\\-[0-9A-F]{12}(\\})?",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);

    public static readonly Regex ExplicitBracketsGuidRegex =
        new Regex("\\{[0-9A-F]{8}\\-[0-9A-F]{4}\\-[0-9A-F]{4}\\-[0-9A-F]{4}\\-[0-9A-F]{12}\\}",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);

    public static readonly DependencyProperty ShowEntityIconProperty =
        DependencyProperty.Register("ShowEntityIcon", typeof(bool), typeof(EntityLabel),
            new UIPropertyMetadata(true));

    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        "Text", typeof(string), typeof(EntityLabel), new UIPropertyMetadata(string.Empty, OnTextPropertyChanged));

    public static readonly DependencyProperty WorkspaceProperty =
        DependencyProperty.Register("Workspace", typeof(IWorkspace), typeof(EntityLabel),
            new UIPropertyMetadata(null, OnTextPropertyChanged));

    public static readonly DependencyProperty GuidParsingRegexProperty =
        DependencyProperty.Register("GuidParsingRegex", typeof(Regex), typeof(EntityLabel),
            new PropertyMetadata(DefaultGuidRegex, delegate(DependencyObject o, DependencyPropertyChangedEventArgs _)
            {
                (o as EntityLabel)?.OnGuidParsingRegexChanged();
            }));

    public static readonly DependencyProperty GuidParsingModeProperty =
        DependencyProperty.Register(
            "GuidParsingMode", typeof(EntityLabelParsingMode), typeof(EntityLabel),
            new PropertyMetadata(EntityLabelParsingMode.AnyGuid, delegate(DependencyObject o, DependencyPropertyChangedEventArgs _)
            {
                (o as EntityLabel)?.OnGuidParsingModeChanged();
            }));
    internal EntityLabel ctl;
    internal RichTextBox m_text;
    private bool _contentLoaded;

    public Regex GuidParsingRegex
    {
        get => (Regex)GetValue(GuidParsingRegexProperty);
        set => SetValue(GuidParsingRegexProperty, value);
    }

    public bool ShowEntityIcon
    {
        get => (bool)GetValue(ShowEntityIconProperty);
        set => SetValue(ShowEntityIconProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public IWorkspace Workspace
    {
        get => (IWorkspace)GetValue(WorkspaceProperty);
        set => SetValue(WorkspaceProperty, value);
    }

    public EntityLabelParsingMode GuidParsingMode
    {
        get => (EntityLabelParsingMode)GetValue(GuidParsingModeProperty);
        set => SetValue(GuidParsingModeProperty, value);
    }

    public event EventHandler<EventArgs<Guid>> EntityLinkButtonClicked;

    public EntityLabel()
    {
        InitializeComponent();
    }

    private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((EntityLabel)d).ReevaluateText();
    }

    private void OnEntityLinkButtonClick(object sender, RoutedEventArgs e)
    {
        if (sender is not Button { DataContext: EntityItem entityItem }) return;
        IConfigurationService service = Workspace.Services.Get<IConfigurationService>();
        if (service != null)
        {
            service.DisplayEntity(entityItem.Guid);
            EntityLinkButtonClicked?.Invoke(this, new EventArgs<Guid>(entityItem.Guid));
        }
        else
        {
            ShellHelper.OpenEntityInConfigTool(Workspace, entityItem.Guid);
        }
    }

    private void OnGuidParsingRegexChanged()
    {
        ReevaluateText();
    }

    private void ReevaluateText()
    {
        string text = Text;
        if (string.IsNullOrEmpty(text) || Workspace == null)
        {
            m_text.Document = new FlowDocument();
            ToolTip = null;
            return;
        }
        Paragraph paragraph = new Paragraph();
        var sb = new StringBuilder();
        do
        {
            Match match = GuidParsingRegex?.Match(text);
            if (match?.Success != true)
            {
                if (!string.IsNullOrEmpty(text))
                {
                    paragraph.Inlines.Add(text);
                    sb.Append(text);
                    text = string.Empty;
                }

                continue;
            }

            string str = text.Substring(0, match.Index);
            text = text.Remove(0, match.Index + match.Value.Length);
            if (!string.IsNullOrEmpty(str))
            {
                paragraph.Inlines.Add(str);
                sb.Append(str);
            }

            Guid guid = new Guid(match.Value.Trim('{', '}'));
            IBOEntity entity = Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(guid);
            if (entity?.Type == Synergis.Common.Enumerations.EntityType.Agent && entity is IBOAgent agent)
            {
                guid = agent.RoleId;
            }
            EntityItem entityItem = new EntityItem(Workspace.Proxy, guid);
            var pEntityButton = new Button
            {
                DataContext = entityItem,
                MinHeight = 0.0,
                IsEnabled = Workspace.Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(
                    Synergis.Common.Enumerations.EntityAccessLevel.Show, guid)
            };
            if (entity != null &&
                (entity.Type == Synergis.Common.Enumerations.EntityType.Directory ||
                 entity.Type == Synergis.Common.Enumerations.EntityType.DirectoryManager ||
                 entity.Type == Synergis.Common.Enumerations.EntityType.HealthMonitor ||
                 entity.Type == Synergis.Common.Enumerations.EntityType.ReportManager ||
                 entity.Type == Synergis.Common.Enumerations.EntityType.ZoneManager))
            {
                pEntityButton.IsEnabled = false;
            }

            if (pEntityButton.IsEnabled)
            {
                pEntityButton.Template = FindResource("EntityLinkItemButton") as ControlTemplate;
                pEntityButton.Click += OnEntityLinkButtonClick;
            }
            else
            {
                pEntityButton.Template = FindResource("EntityItemButton") as ControlTemplate;
            }

            paragraph.Inlines.Add(pEntityButton);
            sb.Append(entityItem.Name);
        } while (text.Length > 0);
        var flowDocument = new FlowDocument(paragraph);
        m_text.Document = flowDocument;
        var textRange = new TextRange(m_text.Document.ContentStart, m_text.Document.ContentEnd);
        textRange.ApplyPropertyValue(Inline.BaselineAlignmentProperty, BaselineAlignment.Center);
        if (sb.Length > 0)
        {
            ToolTip = sb.ToString();
        }
    }

    private void OnGuidParsingModeChanged()
    {
        switch (GuidParsingMode)
        {
            case EntityLabelParsingMode.AnyGuid:
                GuidParsingRegex = DefaultGuidRegex;
                break;
            case EntityLabelParsingMode.MandatoryBrackets:
                GuidParsingRegex = ExplicitBracketsGuidRegex;
                break;
            case EntityLabelParsingMode.NoParsing:
                GuidParsingRegex = null;
                break;
            case EntityLabelParsingMode.Custom:
                break;
        }
    }

    public void Initialize(IWorkspace workspace)
    {
        Workspace = workspace;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "8.0.1.0")]
    public void InitializeComponent()
    {
        if (_contentLoaded) return;
        _contentLoaded = true;
        Uri resourceLocator =
            new Uri("/Lantedor.Platform.Windows.Controls;V5.12.0.0;component/label/entitylabel.xaml",
                UriKind.Relative);
        Application.LoadComponent(this, resourceLocator);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "8.0.1.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
        switch (connectionId)
        {
            case 1:
                ctl = (EntityLabel)target;
                break;
            case 2:
                m_text = (RichTextBox)target;
                break;
            default:
                _contentLoaded = true;
                break;
        }
    }
}
