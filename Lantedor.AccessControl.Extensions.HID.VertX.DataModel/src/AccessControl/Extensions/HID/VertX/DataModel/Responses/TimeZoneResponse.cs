/*
 * Extracts a time-zone string from a reply. A lone token is taken as the zone itself, with no
 * result check. With two or more tokens the first must pass ParseResult and the second is the
 * zone.
 */
using System;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public class TimeZoneResponse : VertXResponse
    {
        private string m_szTimeZone;

        public string TimeZone
        {
            get
            {
                return this.m_szTimeZone;
            }
        }

        public TimeZoneResponse(string sData)
          : base(sData)
        {
            this.Code = 1087;
        }

        protected override bool Parse(string[] arrTokens)
        {
            bool parsed = false;
            switch (arrTokens.Length)
            {
                case 1:
                    this.m_szTimeZone = arrTokens[0];
                    parsed = true;
                    break;
                default:
                    // An empty token list also lands here and fails the length test, leaving
                    // TimeZone null.
                    if (arrTokens.Length > 1 && this.ParseResult(arrTokens))
                    {
                        this.m_szTimeZone = arrTokens[1];
                        parsed = true;
                        break;
                    }
                    break;
            }
            return parsed;
        }
    }
}
