using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Tells whether the delete, protect and unprotect commands of an AutoVu report can run on the selected rows:
    /// the user must hold the privilege of the action, every row must be a read or hit of a local (not federated
    /// nor synchronised) camera, deletion takes only unprotected hits, and unprotection only protected rows.
    /// </summary>
    internal sealed class AutoVuReportActionValidator
    {
        private readonly PrivilegeCollection m_privileges;
        private readonly IEntityManager m_entityManager;

        public AutoVuReportActionValidator(PrivilegeCollection privileges, IEntityManager entityManager)
        {
            m_privileges = privileges;
            m_entityManager = entityManager;
        }

        public bool CanDelete(IList<DataRow> rows) =>
            Can(ActionType.DeleteLprHit, rows, row => IsHit(row) && !IsProtected(row));

        public bool CanProtect(IList<DataRow> rows) =>
            Can(ActionType.ProtectLprEvent, rows, row => IsHit(row) || IsRead(row));

        public bool CanUnprotect(IList<DataRow> rows) =>
            Can(ActionType.UnprotectLprEvent, rows, row => (IsHit(row) || IsRead(row)) && IsProtected(row));

        private bool Can(ActionType action, IList<DataRow> rows, Func<DataRow, bool> rowCondition)
        {
            if (rows == null || rows.Count == 0 || m_privileges == null || !m_privileges.HasPrivilege(action))
            {
                return false;
            }

            return rows.All(row => row != null && rowCondition(row) && IsLocal(row));
        }

        private static bool IsHit(DataRow row) => HasValue(row, "HitRead");

        private static bool IsRead(DataRow row) => HasValue(row, "PlateRead1");

        private static bool IsProtected(DataRow row) => HasValue(row, AutoVuReport.IsProtected) && row[AutoVuReport.IsProtected] is bool isProtected && isProtected;

        /// <summary>Whether the row's camera belongs to this system (rows without a known camera count as local).</summary>
        private bool IsLocal(DataRow row)
        {
            if (m_entityManager == null || !HasValue(row, AutoVuReport.LprCameraDeviceId) || !(row[AutoVuReport.LprCameraDeviceId] is Guid cameraId))
            {
                return true;
            }

            var camera = m_entityManager.GetEntity<IBOEntity>(cameraId);
            return camera == null || !(camera.IsFederated || camera.Synchronised);
        }

        private static bool HasValue(DataRow row, string column) =>
            row.Table != null && row.Table.Columns.Contains(column) && !(row[column] is DBNull);
    }
}
