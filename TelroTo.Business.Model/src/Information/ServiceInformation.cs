/*
 * Pairs a service endpoint address with an X.509 certificate.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace TelroTo.Business.Model.Information
{
	public class ServiceInformation
	{
		public X509Certificate2 Certificate { get; set; }

		public Uri Endpoint { get; set; }
	}
}
