// Stand-in for the host platform's Lantedor.Sentinel.Common.Interfaces.Pages.IUserTaskPage (a page that is a task of the home page).
using System;

namespace Lantedor.Sentinel.Common.Interfaces.Pages
{
    public interface IUserTaskPage
    {
    }
}
