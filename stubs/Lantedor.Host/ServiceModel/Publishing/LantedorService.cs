// Stand-in for the host platform's base of a service hosted in the role's service domain.
using System;

namespace Lantedor.ServiceModel.Publishing
{
    public abstract class LantedorService
    {
    }
}
