/*
 * Carries an HTTP status code and a separately set success flag.
 */
using System.Net;

namespace TelroTo.Common.Models
{
  public class HttpResponse
  {
    public HttpStatusCode StatusCode { get; set; }
    public bool IsSuccessStatusCode { get; set; }
  }
}
