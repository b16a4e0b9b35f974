using System;
using TelroTo.Business.Model.Updates;

namespace TelroTo.Business.Managers
{
    /// <summary>Update requests (download, extract and install operations) by id (UpdateRequestList.xml).</summary>
    public interface IUpdateRequestManager : IEntityManager<Guid, UpdateRequest>
    {
    }
}
