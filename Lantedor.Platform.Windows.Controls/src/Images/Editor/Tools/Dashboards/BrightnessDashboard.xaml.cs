/*
 * Backs a brightness dashboard: its buttons step the tool's Brightness and Contrast by 10, and its
 * Apply and Cancel routed commands are re-raised as ApplyRequested and CancelRequested. It can
 * also pull keyboard focus onto the Apply button. GiveFocusToApplyButton starts a 100 ms
 * dispatcher timer, and each tick calls Focus, restarting the timer while focus fails and retries
 * remain. Deactivate detaches and drops the timer and clears the in-progress flag, so a later
 * request builds a fresh timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Lantedor.Sentinel.Resources;
namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools.Dashboards
{
	public sealed partial class BrightnessDashboard : ToolDashboard
	{
		private static readonly TimeSpan ApplyButtonFocusCaptureDelay = TimeSpan.FromMilliseconds(100.0);
		/// <summary>
		/// Caps the retries: the first tick plus up to 10 restarts gives at most 11 Focus calls,
		/// about 1.1 s at the 100 ms interval.
		/// </summary>
		private static readonly int s_maxGiveFocusAttempt = 10;
		private readonly BrightnessTool m_tool;
		public static System.Windows.Input.RoutedCommand ApplyCommand = new System.Windows.Input.RoutedCommand("ApplyCommand", typeof(BrightnessDashboard));
		public static System.Windows.Input.RoutedCommand CancelCommand = new System.Windows.Input.RoutedCommand("CancelCommand", typeof(BrightnessDashboard));
		private DispatcherTimer applyButtonFocusCaptureTimer;
		private int m_giveFocusAttempt;
		/// <summary>
		/// Set from the start of a focus sequence until Focus succeeds, retries run out, or
		/// Deactivate runs, so overlapping requests do not restart the count.
		/// </summary>
		private bool m_isTryingToGiveFocus;
		public event EventHandler<EventArgs> ApplyRequested;
		public event EventHandler<EventArgs> CancelRequested;
		internal BrightnessDashboard(BrightnessTool tool)
		{
			m_tool = tool;
			// The DataContext is set before InitializeComponent, so the markup's bindings resolve
			// against the tool as soon as they are created.
			base.DataContext = tool;
			InitializeComponent();
		}
		private void OnApplyButtonFocusCaptureTimerTick(object sender, EventArgs e)
		{
			// Stopping first means the timer runs again only when the retry branch below restarts
			// it.
			applyButtonFocusCaptureTimer.Stop();
			bool isFocused = m_applyButton.Focus();
			if (!isFocused && m_giveFocusAttempt < s_maxGiveFocusAttempt)
			{
				m_giveFocusAttempt++;
				applyButtonFocusCaptureTimer.Start();
			}
			else
			{
				m_isTryingToGiveFocus = false;
			}
		}
		private void OnApplyCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			OnApplyRequested();
		}
		private void OnApplyRequested()
		{
			if (ApplyRequested != null)
			{
				ApplyRequested(this, EventArgs.Empty);
			}
		}
		private void OnButtonBrightnessMinusClicked(object sender, RoutedEventArgs e)
		{
			m_tool.Brightness -= 10;
		}
		private void OnButtonBrightnessPlusClicked(object sender, RoutedEventArgs e)
		{
			m_tool.Brightness += 10;
		}
		private void OnButtonContrastMinusClicked(object sender, RoutedEventArgs e)
		{
			m_tool.Contrast -= 10;
		}
		private void OnButtonContrastPlusClicked(object sender, RoutedEventArgs e)
		{
			m_tool.Contrast += 10;
		}
		private void OnCancelCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			OnCancelRequested();
		}
		private void OnCancelRequested()
		{
			if (CancelRequested != null)
			{
				CancelRequested(this, EventArgs.Empty);
			}
		}
		internal override void Deactivate()
		{
			if (applyButtonFocusCaptureTimer != null)
			{
				applyButtonFocusCaptureTimer.Tick -= OnApplyButtonFocusCaptureTimerTick;
				applyButtonFocusCaptureTimer.Stop();
				applyButtonFocusCaptureTimer = null;
			}
			m_isTryingToGiveFocus = false;
		}
		internal void GiveFocusToApplyButton(bool hasHighestPriority = false)
		{
			// Nothing is started when applying is not possible, when the button already holds
			// keyboard focus, or when a sequence is already under way.
			if (!m_tool.CanApply)
			{
				return;
			}
			if (m_applyButton.IsKeyboardFocused)
			{
				return;
			}
			if (m_isTryingToGiveFocus)
			{
				return;
			}
			// The timer is created on first need and reused across requests until Deactivate
			// discards it.
			if (applyButtonFocusCaptureTimer == null)
			{
				applyButtonFocusCaptureTimer = new DispatcherTimer();
				applyButtonFocusCaptureTimer.Tick += OnApplyButtonFocusCaptureTimerTick;
				applyButtonFocusCaptureTimer.Interval = ApplyButtonFocusCaptureDelay;
			}
			lock (applyButtonFocusCaptureTimer)
			{
				if (!m_isTryingToGiveFocus)
				{
					// A new sequence resets the attempt count to 0, so each request gets the full
					// set of retries.
					m_giveFocusAttempt = 0;
					m_isTryingToGiveFocus = true;
					applyButtonFocusCaptureTimer.Start();
				}
			}
		}
	}
}
