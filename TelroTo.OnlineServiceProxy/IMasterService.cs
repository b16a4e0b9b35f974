using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Updates;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>The REST API of the main (master) update service, as a slave calls it with its client certificate.</summary>
    public interface IMasterService
    {
        SlaveEnrollmentState Enroll(SlaveEnrollmentRequest enrollmentRequest);
        void UpdateSlaveCertificate(X509Certificate2 oldCertificate);
        void SendGusState(GusState gusState);
        void SendProducts(IEnumerable<Product> products);
        void SendUpdates(IEnumerable<Update> updates);
        void SendAlerts(IEnumerable<Alert> alerts);
        void SendUpdateResults(Guid id, InstallationRequests updateResults);
    }
}
