/*
 * Minimal REST response shape exposing only the HTTP status code.
 */
using System.Net;

namespace TelroTo.Business.Model.SecurityCenterRest
{
	public class SecurityCenterRestResponse
	{
		public HttpStatusCode StatusCode { get; set; }
	}
}
