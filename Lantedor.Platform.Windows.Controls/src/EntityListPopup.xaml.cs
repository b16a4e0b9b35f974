/*
 * Shows a list of entities in a modal popup and returns the guids the user selected. SetEntities
 * fills an observable collection that Initialize binds as the list's source, so later calls update
 * the visible list. Cancel clears the selection before closing, while Save and double-click close
 * with the selection kept.
 */
namespace Lantedor.Platform.Windows.Controls;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Windows.Controls;

public partial class EntityListPopup : ModalPopup
{
    public System.Windows.Controls.SelectionMode SelectionMode
    {
        get
        {
            return m_entityList.SelectionMode;
        }

        set
        {
            m_entityList.SelectionMode = value;
        }
    }

    private readonly ObservableCollection<EntityItem> m_entities = new ObservableCollection<EntityItem>();

    public EntityListPopup()
    {
        InitializeComponent();
    }
    private void OnButtonCancelClick(object sender, RoutedEventArgs e)
    {
        // Clearing here makes GetSelectedEntities return an empty list after a cancel.
        m_entityList.SelectedItems.Clear();
        Close();
    }
    private void OnButtonSaveClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
    private void OnEntityListDoubleClick(object sender, MouseButtonEventArgs e)
    {
        Close();
    }
    public List<Guid> GetSelectedEntities()
    {
        List<Guid> entities = new List<Guid>();

        foreach (EntityItem item in m_entityList.SelectedItems)
        {
            entities.Add(item.Guid);
        }

        return entities;
    }
    public void SetEntities(IEnumerable<Guid> entities)
    {
        IWorkspace? workspace = Workspace as IWorkspace;
        // Without a workspace of this type the call returns and the current entities stay
        // unchanged.
        if (workspace is null)
        {
            return;
        }

        // The list is replaced rather than appended to, and duplicate guids in the input become
        // separate items.
        m_entities.Clear();
        foreach (var item in entities)
        {
            m_entities.Add(new EntityItem(workspace.Proxy, item));
        }
    }
    protected override void Initialize()
    {
        base.Initialize();
        m_entityList.Initialize(Workspace as IWorkspace);
        m_entityList.ItemsSource = m_entities;
    }
}
