/*
 * A WPF control that lists audio playback files and lets the user pick one by Guid, then play or
 * stop it. Initialize stores the workspace's proxy, starts an unawaited load of file entities into
 * a sorted list, and subscribes to the shared audio helper's Completed event; Dispose undoes that
 * subscription. The selection lives in two linked dependency properties: SelectedSound, the Guid
 * callers see, and SelectedItem, the matching list entry. Each property's change callback updates
 * the other, and m_isModifying stops the loop. Each change of SelectedSound raises Modified.
 */
using Lantedor.Collections;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Threading.Tasks;
using Lantedor.Windows.Controls;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Sounds
{
    /// <summary>
    /// Interaction logic for SoundSelector.xaml
    /// </summary>
    public partial class SoundSelector : UserControl, IDisposable
    {
        #region Dependency properties

        /// <summary>
        /// Holds the IsPlaying dependency property
        /// </summary>
        public static readonly DependencyProperty IsPlayingProperty = DependencyProperty.Register("IsPlaying", typeof(bool), typeof(SoundSelector), new PropertyMetadata(false));

        /// <summary>
        /// Holds the SelectedItem dependency property
        /// </summary>
        static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(SoundItem), typeof(SoundSelector), new PropertyMetadata(null, OnPropertySelectedItemChanged));

        /// <summary>
        /// Holds the SelectedSound dependency property
        /// </summary>
        public static readonly DependencyProperty SelectedSoundProperty = DependencyProperty.Register("SelectedSound", typeof(Guid), typeof(SoundSelector), new PropertyMetadata(Guid.Empty, OnPropertySelectedSoundChanged));

        #endregion

        #region Member fields

        /// <summary>
        /// True only while SynchronizeSelection writes SelectedItem, so OnSelectedItemChanged does
        /// not write SelectedSound back and re-enter the SelectedSound callback.
        /// </summary>
        private bool m_isModifying = false;

        #endregion

        #region Clr accessors

        /// <summary>
        /// Indicates whether a sound is playing
        /// </summary>
        public bool IsPlaying
        {
            get { return (bool)GetValue(IsPlayingProperty); }
            set { SetValue(IsPlayingProperty, value); }
        }

        /// <summary>
        /// The current selection
        /// </summary>
        public Guid SelectedSound
        {
            get { return (Guid)GetValue(SelectedSoundProperty); }
            set { SetValue(SelectedSoundProperty, value); }
        }

        /// <summary>
        /// The current selection (handled by property changed)
        /// </summary>
        internal SoundItem SelectedItem
        {
            get { return (SoundItem)GetValue(SelectedItemProperty); }
            private set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Sound items models
        /// </summary>
        public ReadOnlyObservableCollection<SoundItem> Sounds { get; }
        /// <summary>
        /// Backing list behind Sounds; only this class clears, fills or sorts it.
        /// </summary>
        private readonly SortableObservableCollection<SoundItem> m_sounds = new SortableObservableCollection<SoundItem>();

        public IDatastoreProxy Proxy { get; private set; }

        public IWorkspace Workspace { get; private set; }

        #endregion

        #region Constructors/Initialization/Disposal

        public SoundSelector()
        {
            // Sounds wraps m_sounds before InitializeComponent, so anything the XAML reads from it
            // while loading finds a collection, even an empty one.
            Sounds = new ReadOnlyObservableCollection<SoundItem>(m_sounds);
            InitializeComponent();
        }

        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;

            Proxy = workspace.Proxy;
            // Proxy must be set first because UpdateSoundsAsync reads it. The load is not awaited,
            // so Initialize returns before the list is filled.
            TaskEx.FireAndForget(UpdateSoundsAsync());

            SubscribeAudioPlayer();
        }

        private void SubscribeAudioPlayer()
        {
            AudioHelper.Instance.Completed += OnAudioPlayerSoundCompleted;
        }

        private void UnsubscribeAudioPlayer()
        {
            AudioHelper.Instance.Completed -= OnAudioPlayerSoundCompleted;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Pushes a pick from the list into SelectedSound, and Guid.Empty when the pick is cleared.
        /// </summary>
        private void OnSelectedItemChanged()
        {
            if (m_isModifying)
                return;

            Guid sound = Guid.Empty;
            if (SelectedItem != null)
                sound = SelectedItem.Id;

            SelectedSound = sound;
        }

        /// <summary>
        /// Order on a new Guid: SynchronizeSelection sets SelectedItem, whose callback returns
        /// early because of the flag, then Modified is raised.
        /// </summary>
        private void OnSelectedSoundChanged()
        {
            SynchronizeSelection();
            OnModified();
        }

        private void OnModified()
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }

        private void SynchronizeSelection()
        {
            try
            {
                m_isModifying = true;

                Guid id = SelectedSound;
                // When no loaded item has the id, for example before loading ends or for
                // Guid.Empty, SelectedItem becomes null. SelectedSound keeps its value because the
                // flag suppresses the write-back.
                SelectedItem = m_sounds.FirstOrDefault(x => x.Id == id);
            }
            finally
            {
                m_isModifying = false;
            }
        }

        private async System.Threading.Tasks.Task UpdateSoundsAsync()
        {
            // Emptying first means a second call rebuilds the list instead of appending
            // duplicates.
            m_sounds.Clear();

            EntityPageQuery query = new EntityPageQuery();
            query.EntityTypes.Add(Synergis.Common.Enumerations.EntityType.File, new byte[0]);

            var result = await Proxy.EntityManager.EntityQueryAsync(query);
            // On a failed or null result the list stays empty and the selection is not re-matched.
            if (result?.Successful == true)
            {
                foreach (var entityGuid in result.Results)
                {
                    IBOFile entity = Proxy.EntityManager.GetEntity<IBOFile>(entityGuid);
                    // Entities the manager returns as null are skipped, as are files of any other
                    // category.
                    if (entity != null && entity.FileCategory == Synergis.Common.Enumerations.FileCacheCategories.AudioPlaybackFile)
                    {
                        m_sounds.Add(new SoundItem(entity));
                    }
                }

                // Sorted by Name before re-matching, so SelectedItem refers to an entry in the
                // final list.
                m_sounds.Sort(x => x.Name);

                // Re-matches a SelectedSound assigned before loading finished, for example a Guid
                // set right after Initialize, which found no item then.
                SynchronizeSelection();
            }
        }

        #endregion

        #region Event Handlers

        public event EventHandler Modified;

        private static void OnPropertySelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SoundSelector sender = d as SoundSelector;
            sender?.OnSelectedItemChanged();
        }

        private static void OnPropertySelectedSoundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SoundSelector sender = d as SoundSelector;
            sender?.OnSelectedSoundChanged();
        }

        private void OnButtonPlayClicked(object sender, RoutedEventArgs e)
        {
            // Does nothing with no selection. IsPlaying turns true only when PlaySound reports
            // success, and any exception is shown in a message box with a localized text.
            if (SelectedSound != Guid.Empty)
            {
                try
                {
                    if (AudioHelper.Instance.PlaySound(SelectedSound))
                    {
                        IsPlaying = true;
                    }
                }
                catch (Exception ex)
                {
                    EmoMessageBox.ShowException(TLanguage.GetString(13071), ex);
                }
            }
        }

        private void OnButtonStopClicked(object sender, RoutedEventArgs e)
        {
            AudioHelper.Instance.StopSound();
            // IsPlaying is cleared whether or not a sound was playing.
            IsPlaying = false;
        }

        private void OnAudioPlayerSoundCompleted(object sender, EventArgs e)
        {
            Action action = delegate () { IsPlaying = false; };
            // Completed may arrive on another thread, while IsPlaying, a dependency property, must
            // be set on the dispatcher's thread. The update is therefore queued with BeginInvoke
            // unless the current thread already has access.
            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Dispatcher.BeginInvoke(action);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes managed ressources
        /// </summary>
        public void Dispose()
        {
            // AudioHelper.Instance holds this control through the Completed handler until it is
            // removed here.
            UnsubscribeAudioPlayer();
        }

        #endregion

        #region SoundItem Class

        public sealed class SoundItem
        {
            /// <summary>
            /// Id and Name are read once at construction, so a later rename of the entity does not
            /// show in the list.
            /// </summary>
            public SoundItem(Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity entity)
            {
                Id = entity.EntityGuid;
                Name = entity.Name;
            }

            public Guid Id { get; }
            public string Name { get; }
        }

        #endregion
    }
}
