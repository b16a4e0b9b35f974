using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using Lantedor.Platform.Windows.Controls.Diagnostics;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls;

public class EntityStatusBar : UserControl, IWorkspaceExtension, IDisposable, IComponentConnector
{
    public static readonly DependencyProperty CanUserDiagnoseCurrentEntityProperty =
        DependencyProperty.Register("CanUserDiagnoseCurrentEntity", typeof(bool), typeof(EntityStatusBar));

    private static readonly DependencyPropertyKey ErrorMessagePropertyKey =
        DependencyProperty.RegisterReadOnly("ErrorMessage", typeof(string),
            typeof(EntityStatusBar), new UIPropertyMetadata(string.Empty));

    private static readonly DependencyPropertyKey ErrorSeverityPropertyKey =
        DependencyProperty.RegisterReadOnly("ErrorSeverity", typeof(Severity),
            typeof(EntityStatusBar), new UIPropertyMetadata(Severity.Info));

    private static readonly DependencyPropertyKey ShowErrorsPropertyKey =
        DependencyProperty.RegisterReadOnly("ShowErrors", typeof(bool), typeof(EntityStatusBar),
            new PropertyMetadata(false, OnPropertyShowErrorsChanged));

    private IBOEntity m_entity;
    internal EntityStatusBar ctl;
    internal Border m_body;
    internal Button m_buttonClose;
    internal global::System.Windows.Shapes.Path m_arrow;
    internal TextBlock m_textHidden;
    private bool _contentLoaded;

    public bool CanUserDiagnoseCurrentEntity
    {
        get => (bool)GetValue(CanUserDiagnoseCurrentEntityProperty);
        set => SetValue(CanUserDiagnoseCurrentEntityProperty, value);
    }

    public string ErrorMessage
    {
        get => (string)GetValue(ErrorMessagePropertyKey.DependencyProperty);
        private set => SetValue(ErrorMessagePropertyKey, value);
    }

    public Severity ErrorSeverity
    {
        get => (Severity)GetValue(ErrorSeverityPropertyKey.DependencyProperty);
        set => SetValue(ErrorSeverityPropertyKey, value);
    }

    public IDatastoreProxy Proxy { get; private set; }

    public bool ShowErrors
    {
        get => (bool)GetValue(ShowErrorsPropertyKey.DependencyProperty);
        private set => SetValue(ShowErrorsPropertyKey, value);
    }

    public IWorkspace Workspace { get; private set; }

    public EntityStatusBar()
    {
        InitializeComponent();
    }

    public void Dispose()
    {
        UnsubscribeProxy();
    }

    private static void OnPropertyShowErrorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is EntityStatusBar entityStatusBar)
        {
            entityStatusBar.OnShowErrorsChanged();
        }
    }

    private void OnCloseButtonClicked(object sender, EventArgs e)
    {
        ShowErrors = !ShowErrors;
    }

    private void OnEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
    {
        if (m_entity == null) return;
        foreach (EventUpdateData update in e.Updates)
        {
            if (update.EntityGuid == m_entity.EntityGuid &&
                (((long)update.ValidFlag & 0x2) == 0x2 || ((long)update.ValidFlag & 0x20) == 0x20))
            {
                Update();
            }
        }
    }

    private void OnShowDiagnosticClicked(object sender, EventArgs e)
    {
        ShowErrors = false;
        if (m_entity is { CanDiagnose: true })
        {
            EntityDiagnostic entityDiagnostic = new EntityDiagnostic();
            entityDiagnostic.Initialize(Workspace, m_entity, Dispatcher);
            using EntityDiagnosticDlg entityDiagnosticDlg = entityDiagnostic.CreateDiagnosticDialogView();
            entityDiagnosticDlg.ShowDialog();
        }
    }

    private void OnShowErrorsChanged()
    {
        var text = ShowErrors
            ? new ThicknessAnimation(new Thickness(0.0, 0.0, 0.0, 2.0), TimeSpan.FromMilliseconds(200.0))
            : new ThicknessAnimation(
                new Thickness(0.0, 0.0, (0.0 - m_textHidden.ActualWidth) - 10.0, 2.0),
                TimeSpan.FromMilliseconds(200.0));
        Storyboard.SetTarget(text, m_body);
        Storyboard.SetTargetProperty(text, new PropertyPath(MarginProperty));
        Storyboard storyboard = new Storyboard();
        storyboard.Children.Add(text);
        storyboard.Begin();
    }

    public void Initialize(Lantedor.Workspace.IWorkspace workspace)
    {
        Guard.ArgumentNotNull(workspace, "workspace");
        Workspace = (IWorkspace)workspace;
        Proxy = Workspace.Proxy;
        SubscribeProxy();
    }

    public void LoadEntity(Guid entity)
    {
        m_entity = Proxy.EntityManager.GetEntity<IBOEntity>(entity);
        Update();
    }

    public void LoadEntity(IBOEntity entity)
    {
        m_entity = entity;
        Update();
    }

    private void SubscribeProxy()
    {
        if (Proxy != null)
        {
            Proxy.EntityManager.EntityInvalidated += OnEntityInvalidated;
        }
    }

    private void UnsubscribeProxy()
    {
        if (Proxy != null)
        {
            Proxy.EntityManager.EntityInvalidated -= OnEntityInvalidated;
        }
    }

    private void Update()
    {
        bool showErrors = false;
        if (m_entity is { CanDiagnose: true })
        {
            bool isInBackwardCompatibilityMode = false;
            if (m_entity is IBORole role)
            {
                IBOServer entity = Proxy.EntityManager.GetEntity<IBOServer>(role.CurrentServer);
                isInBackwardCompatibilityMode = entity is { IsInBackwardCompatibilityMode: true };
            }
            else if (m_entity is IBOServer server)
            {
                isInBackwardCompatibilityMode = server.IsInBackwardCompatibilityMode;
            }

            switch (m_entity.RunningState)
            {
                case RunningState.Stopped:
                    if (m_entity.Type == EntityType.IdentityDatabase && !m_entity.NewlyCreated)
                    {
                        ErrorMessage = TLanguage.GetString(10408);
                        ErrorSeverity = Severity.Error;
                        showErrors = true;
                    }

                    break;
                case RunningState.Unknown:
                    ErrorMessage = TLanguage.GetString(9421);
                    ErrorSeverity = Severity.Warning;
                    showErrors = true;
                    break;
                case RunningState.Running:
                    if (isInBackwardCompatibilityMode)
                    {
                        ErrorMessage = TLanguage.GetString(9422);
                        ErrorSeverity = Severity.Info;
                        showErrors = true;
                    }

                    break;
            }

            CanUserDiagnoseCurrentEntity = m_entity.LoggedOnUserHasAccess(EntityAccessLevel.Show);
        }

        ShowErrors = showErrors;
        if (!showErrors)
        {
            ErrorMessage = string.Empty;
        }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "8.0.1.0")]
    public void InitializeComponent()
    {
        if (_contentLoaded) return;
        _contentLoaded = true;
        Uri resourceLocator = new Uri(
            "/Lantedor.Platform.Windows.Controls;V5.12.0.0;component/health/entitystatusbar.xaml",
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
                ctl = (EntityStatusBar)target;
                break;
            case 2:
                m_body = (Border)target;
                break;
            case 3:
                m_buttonClose = (Button)target;
                m_buttonClose.Click += OnCloseButtonClicked;
                break;
            case 4:
                m_arrow = (global::System.Windows.Shapes.Path)target;
                break;
            case 5:
                m_textHidden = (TextBlock)target;
                break;
            case 6:
                ((global::System.Windows.Documents.Hyperlink)target).Click += OnShowDiagnosticClicked;
                break;
            default:
                _contentLoaded = true;
                break;
        }
    }
}
