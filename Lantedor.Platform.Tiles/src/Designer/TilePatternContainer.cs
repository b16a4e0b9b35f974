using System.ComponentModel;

namespace Lantedor.Synergis.Tiles.Designer
{
    /// <summary>
    /// A pattern as the pattern editor lists it: the pattern itself, grouped by its category, and
    /// whether it is a favourite (a favourite is offered in the pattern menu: it is available).
    /// </summary>
    public class TilePatternContainer : INotifyPropertyChanged
    {
        private bool m_isFavorite;

        public TilePatternContainer(TilePattern pattern)
        {
            Pattern = pattern;
            m_isFavorite = pattern != null && pattern.IsAvailable;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public TilePattern Pattern { get; }

        public string Name => Pattern?.Name;

        /// <summary>The group the editor's list shows the pattern in.</summary>
        public string Category => Pattern?.Category;

        public bool IsFavorite
        {
            get => m_isFavorite;
            set
            {
                if (m_isFavorite == value) return;
                m_isFavorite = value;
                OnPropertyChanged(nameof(IsFavorite));
            }
        }

        /// <summary>Whether the pattern is offered in the pattern menu (the pattern's own flag).</summary>
        public bool IsAvailable
        {
            get => Pattern != null && Pattern.IsAvailable;
            set
            {
                if (Pattern == null || Pattern.IsAvailable == value) return;
                Pattern.IsAvailable = value;
                OnPropertyChanged(nameof(IsAvailable));
            }
        }

        public override string ToString() => Name ?? string.Empty;

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
