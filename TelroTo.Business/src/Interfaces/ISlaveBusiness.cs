/*
 * Declares the slave side. A slave sends Gus state, products, updates, alerts and update results,
 * reads the master address, sets its enrollment state, enrolls and recruits. Enrollment and
 * certificate updates return bool, and a CertificateChanged event carries a string.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Callbacks;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Business.Model.Updates;
// ReSharper disable UnusedMemberInSuper.Global

namespace TelroTo.Business.Interfaces
{
    public interface ISlaveBusiness
    {
        event EventHandler<string> CertificateChanged;
        void SendGusState(GusState gusState);
        void SendProducts(IEnumerable<Product> products);
        void SendUpdates(IEnumerable<Update> updates);
        void SendAlerts(IEnumerable<Alert> alerts);
        /// <summary>
        /// Update results travel wrapped in AsyncCallback&lt;InstallationRequests&gt;, a callback
        /// type that IMasterBusiness and ICallbackManager also accept.
        /// </summary>
        void SendUpdateResults(AsyncCallback<InstallationRequests> updateResults);
        string GetMasterAddress();
        bool SetSlaveEnrollmentState(SlaveEnrollmentState enrollmentState);
        bool TryEnroll();
        /// <summary>
        /// The expected certificate is given as a SHA-256 thumbprint string.
        /// </summary>
        bool UpdateSlaveCertificate(string expectedThumbprintSha256);
        void Recruit(MasterRecruitmentRequest masterRecruitmentRequest);
    }
}
