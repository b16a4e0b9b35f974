/*
 * Wraps a rendering operation in a System.Diagnostics Activity that starts on the shared rendering
 * diagnostic source in the constructor and stops in Dispose, so it belongs in a using block. When
 * diagnostic activity tracking is switched off, no activity is created and both AddInfo and
 * Dispose do nothing.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Lantedor.VideoSurveillance.Common;

namespace Lantedor.Media.Common;

public class RenderingActivityScope : IDisposable
{
    private readonly Activity m_currentActivity;
    private readonly DiagnosticSource m_diagnostic;

    public RenderingActivityScope(
        [CallerMemberName] string memberName = "",
        RenderingActivityScope parent = null)
    {
        if (VideoFeatureFlagsConfiguration.Default.EnableDiagnosticActivityTracking)
        {
            m_diagnostic = RenderingDiagnosticSource.Instance.Diagnostic;
            m_currentActivity = new Activity(memberName);
            m_currentActivity.SetIdFormat(ActivityIdFormat.W3C);
            // The parent is linked only if it created an activity with an id; otherwise this
            // activity starts without a parent.
            if (parent != null && parent.m_currentActivity?.Id != null)
            {
                m_currentActivity.SetParentId(parent.m_currentActivity.Id);
            }

            m_diagnostic.StartActivity(m_currentActivity, m_currentActivity);
        }
    }

    public void AddInfo(string key, object value)
    {
        m_currentActivity?.AddTag(key, value is DateTime dateTime
            ? dateTime.ToString("yyyy-MM-dd HH:mm:ss.ffff")
            : value.ToString());
    }

    public void Dispose()
    {
        if (m_currentActivity != null)
        {
            m_diagnostic?.StopActivity(m_currentActivity, m_currentActivity);
        }
    }
}
