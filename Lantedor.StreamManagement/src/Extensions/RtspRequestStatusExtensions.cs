/*
 * Reads and writes RTSP error bodies shaped as one XML element whose "description" and "fed"
 * attributes carry the error text and a federation name. The readers attempt XML parsing only when
 * the text starts with "<" after leading whitespace. They swallow parse failures and fall back to
 * the raw message. SerErrorResponseXmlBody writes the same shape, so its bodies parse back through
 * these readers.
 */
using System;
using Lantedor.Net.Streaming.Rtsp;
using Lantedor.Net.Streaming.Rtsp.Client;
using System.Xml.Linq;
using Lantedor.Sentinel.Resources;

namespace Lantedor.StreamManagement.Extensions
{
   static public class RtspRequestStatusExtensions
   {
      #region Constants

      private const string xmlAttributeDescription = "description";
      private const string xmlAttributeFederationName = "fed";

      #endregion Constants

      #region Public Methods

      public static string GetErrorDescription(this RtspRequestStatus self)
      {
         var str = self.ErrorMessage;
         if (!string.IsNullOrEmpty(str) && str.TrimStart().StartsWith("<")) //We expect xml
         {
            try
            {
               var xmlerror = XDocument.Parse(str);
               if (xmlerror.Root != null)
               {
                  var fedAttr  = xmlerror.Root.Attribute(XName.Get(xmlAttributeFederationName));
                  string fedName = fedAttr?.Value;

                  string errorDesc = "";
                  if (string.IsNullOrWhiteSpace(errorDesc))
                  {
                     var attr = xmlerror.Root.Attribute(XName.Get(xmlAttributeDescription));
                     if (attr != null)
                        errorDesc = attr.Value;
                  }

                  // A non-blank federation name is inserted into the localized format string, with
                  // the description as the second argument. Otherwise only the description is
                  // returned, which is empty when the attribute is absent.
                  if (!String.IsNullOrWhiteSpace(fedName))
                     return String.Format(TLanguage.GetString(268437809), fedName, errorDesc);
                  else
                     return errorDesc;
               }
            }
            catch { }
         }
         // Reached for null, empty, non-XML or malformed text, and returns the original message
         // unchanged.
         return str;
      }

      /// <summary>
      /// Returns true only when the body parses and has a root. In that case either out value may
      /// be null if its attribute is missing. On false, errorDescription holds the original body
      /// and fedrationName is null.
      /// </summary>
      public static bool ParseRtspErrorMessage(string errorMessageBody, out string errorDescription, out string fedrationName)
      {
         var str = errorMessageBody;
         errorDescription = errorMessageBody;
         fedrationName = null;

         if (!string.IsNullOrEmpty(str) && str.TrimStart().StartsWith("<")) //We expect xml
         {
            try
            {
               var xmlError = XDocument.Parse(str);
               if (xmlError.Root != null)
               {
                  errorDescription = xmlError.Root.Attribute(XName.Get(xmlAttributeDescription))?.Value;
                  fedrationName = xmlError.Root.Attribute(XName.Get(xmlAttributeFederationName))?.Value;
                  return true;
               }
            }
            catch { }
         }

         return false;
      }

      public static bool ParseRtspErrorMessage(this RtspRequestStatus self, out string errorDescription, out string fedrationName)
      {
         return ParseRtspErrorMessage(self.ErrorMessage, out errorDescription, out fedrationName);
      }

      /// <summary>
      /// For ("Not found", "site") the body becomes &lt;Error description="Not found" fed="site"
      /// /&gt;. A blank federation name omits the fed attribute. A null description makes
      /// XAttribute throw.
      /// </summary>
      public static void SerErrorResponseXmlBody(this RtspResponse self, string errorDescription, string federationName)
      {
         var xel = new XElement("Error");
         xel.Add(new XAttribute(xmlAttributeDescription, errorDescription));

         if (!String.IsNullOrWhiteSpace(federationName))
            xel.Add(new XAttribute(xmlAttributeFederationName, federationName));

         self.SetBody("text/xml", xel.ToString());
      }

      #endregion Public Methods
   }
}
