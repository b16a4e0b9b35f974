/*
 * Hosts two kinds of children on a Canvas. UIElements go into the Canvas Children collection, and
 * other Visuals go into a private VisualCollection owned by the layer. VisualChildrenCount and
 * GetVisualChild join both into one sequence, with the private visuals first and the Canvas
 * children after them. InsertChild takes an index in that joined sequence. RemoveChild and Clear
 * dispose removed UIElements that implement IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    public class VisualsLayer : Canvas, IDisposable
    {
        #region vars

        /// <summary>
        /// Created with this layer as parent, so its visuals join the visual tree without being
        /// entries in Children.
        /// </summary>
        private VisualCollection m_colVisuals;

        #endregion

        #region properties


        protected override int VisualChildrenCount
        {
            get
            {
                // The joined count that WPF uses with GetVisualChild to walk the tree.
                return m_colVisuals.Count + base.VisualChildrenCount;
            }
        }


        #endregion

        #region ctor


        public VisualsLayer()
        {
            m_colVisuals = new VisualCollection(this);
        }

        #endregion

        #region methods


        public void AddChild(Visual visual)
        {
            if (visual is UIElement)
            {
                UIElement element = visual as UIElement;
                Children.Add(element);
            }
            else
            {
                m_colVisuals.Add(visual);
            }
        }

        public bool Contains(Visual visual)
        {
            if (visual is UIElement)
            {
                UIElement element = visual as UIElement;
                return Children.Contains(element);
            }
            else
            {
                return m_colVisuals.Contains(visual);
            }
        }


        public void InsertChild(int index, Visual visual)
        {
            int count = m_colVisuals.Count;
            if (visual is UIElement)
            {
                // Shifts the joined index past the private visuals: with 3 private visuals, index
                // 5 becomes Children position 2, while index 1 becomes -2 and the element is
                // appended.
                index = index - count;
                UIElement element = visual as UIElement;
                if (index < 0 || index > Children.Count)
                {
                    Children.Add(element);
                }
                else
                {
                    Children.Insert(index, element);
                }
                return;
            }
            // Non-UIElement visuals use the index unshifted, since they come first in the joined
            // sequence; an out-of-range index appends.
            if (index < 0 || index > m_colVisuals.Count)
            {
                m_colVisuals.Add(visual);
            }
            else
            {
                m_colVisuals.Insert(index, visual);
            }
        }


        public void RemoveChild(Visual visual)
        {
            // Both collections are checked, so a visual held in either one is removed.
            if (m_colVisuals.Count > 0 && m_colVisuals.Contains(visual))
            {
                m_colVisuals.Remove(visual);
            }
            if (visual is UIElement)
            {
                UIElement element = visual as UIElement;
                if (Children.Contains(element))
                {
                    // The element is disposed while it is still a child, before Children.Remove
                    // detaches it.
                    if (element is IDisposable)
                    {
                        ((IDisposable)element).Dispose();
                    }
                    Children.Remove(element);
                }
            }
        }


        public void Clear()
        {
            // Runs before Children.Clear, which drops the references needed for disposal.
            foreach (UIElement uiElement in base.Children)
            {
                if (uiElement is IDisposable)
                {
                    ((IDisposable)uiElement).Dispose();
                }
            }
            Children.Clear();
            m_colVisuals.Clear();
        }


        protected override Visual GetVisualChild(int index)
        {
            int count = m_colVisuals.Count;
            // Indexes below the private-visual count map to m_colVisuals; the rest map to Canvas
            // children.
            if (index < count)
            {
                // Here only a negative index can fail, and it throws.
                if (index < 0 || index >= count)
                {
                    throw new ArgumentOutOfRangeException();
                }
                return m_colVisuals[index];
            }
            else
            {
                // With 2 private visuals, joined index 4 reads Canvas child 2.
                index -= count;
                return base.GetVisualChild(index);
            }
        }

        #endregion

        #region IDisposable


        /// <summary>
        /// Dispose method
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose managed resources.
                if (m_colVisuals != null)
                {
                    // Clears only the private visuals; Canvas children are left to Clear or
                    // RemoveChild.
                    m_colVisuals.Clear();
                }
            }
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Destructor is added as a backup to make sure that if user forgets to call Dispose(), we will still
        /// clean our resources 
        /// </summary>
        ~VisualsLayer()
        {
            // Passing false skips the managed clearing, so finalization leaves m_colVisuals
            // untouched.
            Dispose(false);
        }


        #endregion
    }
}
