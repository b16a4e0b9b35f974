/*
 * Keeps a node of a checkable tree whose three-state check mark stays in step with its children
 * and its parent. Setting IsChecked to true or false pushes that value down to every child. Each
 * change is also reported to the parent, which recomputes itself from its children: all true gives
 * true, all false gives false, and any mix gives null. The recompute switches off downward
 * pushing, so it cannot overwrite the children its state was derived from.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Tree
{
    /// <summary>
    /// TreeItem.
    /// </summary>
    public class TreeItem<T> : Lantedor.ComponentModel.NotifyPropertyObject
    {
        #region Private members

        private bool? _isChecked;
        private T _value;
        private ObservableCollection<TreeItem<T>> _children;
        private TreeItem<T> m_parent;

        #endregion

        #region Constuctor

        /// <summary>
        /// Constuctor.
        /// </summary>
        /// <param name="value"></param>
        public TreeItem(T value)
        {
            // The field starts as null, so this assignment raises a change. It reaches no parent,
            // because AddChild sets m_parent only after the constructor returns.
            Value = value;
            IsChecked = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Runs once for each type argument T and merges the tree templates dictionary into the
        /// application resources. Application.Current must therefore exist before the first
        /// TreeItem of that T is used.
        /// </summary>
        static TreeItem()
        {
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = ResourceUriHelper.BuildUri(Assembly.GetExecutingAssembly(), "Tree\\TreeItemTemplates.xaml")
            });
        }

        /// <summary>
        /// Gets or sets _isChecked.
        /// </summary>
        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                bool? previous = _isChecked;
                if (_isChecked != value)
                {
                    SetValue(ref _isChecked, value, "IsChecked");
                    OnIsCheckedChanged(previous, value);
                }
            }
        }

        /// <summary>
        /// Child changed handler.
        /// </summary>
        private void OnChildIsCheckedChanged(bool? previous, bool? value)
        {
            if (value != true)
            {
                _shouldPropagate = false;
                IsChecked = (Children?.Any(c => c.IsChecked != false) == true) ? null : new bool?(false);
                _shouldPropagate = true;
            }
            else
            {
                _shouldPropagate = false;
                IsChecked = (Children?.All(c => c.IsChecked == true) == true) ? new bool?(true) : null;
                _shouldPropagate = true;
            }
        }

        /// <summary>
        /// IsChanged changed handler.
        /// </summary>
        protected virtual void OnIsCheckedChanged(bool? previous, bool? value)
        {
            if (_shouldPropagate)
            {
                if (Children != null && value != null)
                {
                    // Each child's change calls back into this node's OnChildIsCheckedChanged.
                    // When true is pushed to two false children, this node passes through null
                    // after the first child and returns to true after the second.
                    foreach (TreeItem<T> child in Children)
                    {
                        child.IsChecked = value;
                    }
                }
            }

            // Runs even when propagation is off, so a recomputed state keeps climbing toward the
            // root as long as it changes.
            m_parent?.OnChildIsCheckedChanged(previous, value);
        }

        private bool _shouldPropagate = true;

        /// <summary>
        /// this node's value.
        /// </summary>
        public T Value
        {
            get { return _value; }
            set { SetValue(ref _value, value, "Value"); }
        }

        /// <summary>
        /// Adds a sub tree item.
        /// </summary>
        /// <param name="child"></param>
        public TreeItem<T> AddChild(T child)
        {
            if (Children == null)
            {
                Children = new ObservableCollection<TreeItem<T>>();
            }

            var childTemp = new TreeItem<T>(child)
            {
                m_parent = this
            };

            Children.Add(childTemp);
            return childTemp;
        }

        /// <summary>
        /// The Item's children.
        /// </summary>
        public ObservableCollection<TreeItem<T>> Children
        {
            get { return _children; }
            set { SetValue(ref _children, value, "Children"); }
        }

        #endregion
    }
}
