// Stand-in for the SDK's ReportManager: creates the report queries the code runs.
using Lantedor.Sdk.Queries;

namespace Lantedor.Sdk
{
    public class ReportManager
    {
        private readonly Engine m_engine;

        internal ReportManager(Engine engine) => m_engine = engine;

        /// <summary>Entity and configuration reports give an EntityConfigurationQuery, camera configuration a
        /// CameraConfigurationQuery; other report types are not offered by this stand-in (null).</summary>
        public ReportQuery CreateReportQuery(ReportType type)
        {
            switch (type)
            {
                case ReportType.EntityConfiguration:
                case ReportType.Configuration:
                case ReportType.Entity:
                    return new EntityConfigurationQuery(m_engine, type);
                case ReportType.CameraConfiguration:
                    return new CameraConfigurationQuery(m_engine);
                default:
                    return null;
            }
        }
    }
}
