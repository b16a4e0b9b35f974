// Stand-in for the host platform's contract of a page that is a user task (the type of task it is).
using System;

namespace Lantedor.Sentinel.Common.Interfaces.Pages
{
    public interface IUserTaskPage
    {
        /// <summary>The type of the task the page belongs to.</summary>
        Type TaskType { get; }
    
        /// <summary>The user task the page was opened from (Guid.Empty: none).</summary>
        Guid UserTask { get; }
    }
}
