// Stand-in for Lantedor.Windows.Controls.About.InstalledComponentsDlg (host platform's dialog listing the installed components of an application, assembly Lantedor.Windows.Controls).
using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Windows.Data.Application;

namespace Lantedor.Windows.Controls.About
{
    public class InstalledComponentsDlg : Window, IDisposable
    {
        /// <summary>The application whose components are listed.</summary>
        public ApplicationData Data { get; set; }

        /// <summary>Further component files to list besides the application's own.</summary>
        public List<string> Files { get; } = new List<string>();

        public void Dispose()
        {
        }
    }
}
