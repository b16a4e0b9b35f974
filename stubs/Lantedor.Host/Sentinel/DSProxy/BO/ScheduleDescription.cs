// Stand-in for the host platform's description of a schedule (its coverage and kind).
using System;

namespace Lantedor.Sentinel.DSProxy.BO
{
    public class ScheduleDescription
    {
    }
}
