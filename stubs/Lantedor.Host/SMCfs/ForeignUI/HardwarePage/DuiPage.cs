// Stand-in for the host platform's F# hardware page (Lantedor.SMCfs.ForeignUI.HardwarePage): the unit's own configuration page, shown here as its address; nothing is edited, so it never reports a change.
using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Microsoft.FSharp.Core;

namespace Lantedor.SMCfs.ForeignUI.HardwarePage
{
    public sealed class DuiPage : IDisposable
    {
        private readonly Subject m_dirty = new Subject();

        public DuiPage(string path, SmcCredentials credentials, IWorkspace workspace)
        {
            Address = new Uri(credentials.RequestBase, path);
            UIElement = new TextBlock { Text = Address.ToString() };
        }

        public Uri Address { get; }

        public UIElement UIElement { get; }

        /// <summary>A value each time the user changes something on the page.</summary>
        public IObservable<Unit> Dirty => m_dirty;

        public void SaveAll()
        {
        }

        public void Dispose()
        {
        }

        private sealed class Subject : IObservable<Unit>
        {
            public IDisposable Subscribe(IObserver<Unit> observer) => new Unsubscriber();

            private sealed class Unsubscriber : IDisposable
            {
                public void Dispose()
                {
                }
            }
        }
    }
}
