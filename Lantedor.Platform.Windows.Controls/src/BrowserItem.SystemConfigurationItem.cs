/*
 * Represents the system configuration root in the entity browser. Its checkbox is turned on or off
 * by counting federated areas among the configuration's children against a limit read once from
 * settings. That count runs again at construction and whenever the expansion state changes.
 * LogicalId is always null, the name and the SaaS tooltip come from RetrieveSystemName, and
 * outside the flat view the sort key gets a prefix that puts the item before networks.
 */
namespace Lantedor.Platform.Windows.Controls;

using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Data;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Configuration.ApplicationSettings.Reporting;
using Lantedor.Synergis.Windows.Data.EntityBrowser;

/// <summary>
/// SystemConfigurationBrowserItem
/// </summary>
[EntityBrowserItem(EntityType.SystemConfiguration)]
public class SystemConfigurationBrowserItem : BrowserItem
{
    #region Constructors

    static SystemConfigurationBrowserItem()
    {
        // Static field initializers run before the static constructor body, so this value replaces
        // the 100 assigned where the field is declared.
        s_maxSystemsWarning = (int)Settings.MaxSystemsWarning;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SystemConfigurationBrowserItem"/> class.
    /// </summary>
    public SystemConfigurationBrowserItem(IWorkspace workspace, IEntityBrowserPresenter presenter, IBOSystemConfiguration boSystemConfig)
        : base(workspace, presenter, boSystemConfig)
    {
        Children.Add(Empty);
        EvaluateIsCheckable();
    }

    #endregion

    #region Properties

    /// <inheritdoc />
    public override int? LogicalId
    {
        get
        {
            // The item never has a logical id, and the setter discards any value.
            return null;
        }
        set
        {
            // To make it clear we don't support it, we're just overriding the setter and doing nothing
        }
    }

    protected override string UniqueIdentifier
    {
        get
        {
            // System are placed at the top, for systems.
            if (Presenter.ViewType == typeof(EntityBrowserFlatView))
            {
                return base.UniqueIdentifier;
            }

            // ' 0000 ' compares lower than the ' 1 ' prefix networks use, because '0' precedes '1'
            // ordinally.
            return " 0000 " + base.UniqueIdentifier;
        }
    }

    #endregion

    protected override void OnInvalidated(ValidFlags flags)
    {
        base.OnInvalidated(flags);
        // Only an icon invalidation refreshes the icon; other flags are handled by the base alone.
        if (flags.HasFlag(ValidFlags.Icon))
        {
            UpdateIcon();
        }
    }

    protected override void OnIsExpandedChanged()
    {
        EvaluateIsCheckable();
    }
    
    /// <inheritdoc />
    public override Task UpdateToolTipTextAsync()
    {
        // In a SaasApplication the tooltip is the system name built with the true argument, and
        // the base tooltip logic is skipped.
        if (System.Windows.Application.Current is SaasApplication)
        {
            ToolTipText = RetrieveSystemName(true);
            return Task.CompletedTask;
        }

        return base.UpdateToolTipTextAsync();
    }

    #region Methods
    private void EvaluateIsCheckable()
    {
        var isCheckable = true;

        // For administrators, or when there is no system configuration or it has no children, the
        // item stays checkable.
        if (!Proxy.IsAdministrator && m_proxy.EntityManager.SystemConfiguration is { } systemConfiguration
            && systemConfiguration.HierarchicalChildren is { } children)
        {
            var federatedSystemsCount = 0;
            foreach (var guid in children)
            {

                if (Proxy.EntityManager.GetEntity<IBOArea>(guid) is { } system && system.IsFederatedDirectory)
                {
                    federatedSystemsCount++;
                }
            }

            // Example: with a limit of 100, 100 federated areas keep the item checkable and 101
            // disable it. Children that are not found as IBOArea are not counted.
            isCheckable = federatedSystemsCount <= s_maxSystemsWarning;
        }

        IsCheckable = isCheckable;
    }
    #endregion

    #region Private methods

    private static readonly int s_maxSystemsWarning = 100;
    /// <inheritdoc />
    protected override string RetrieveName()
    {
        // The displayed name uses the false argument, unlike the SaaS tooltip.
        return RetrieveSystemName(false);
    }

    #endregion
}
