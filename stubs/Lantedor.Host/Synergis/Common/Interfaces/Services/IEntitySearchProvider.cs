// Stand-in for the host platform's provider of entity search results.
using System;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IEntitySearchProvider
    {
    }
}
