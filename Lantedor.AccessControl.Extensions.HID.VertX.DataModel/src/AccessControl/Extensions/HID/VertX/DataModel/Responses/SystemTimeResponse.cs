/*
 * Holds the device clock as a DateTime, built either from a received reply or from separate date,
 * time and zone strings. The three-string constructor passes null to the base, then builds the
 * token array itself. It stores the semicolon-joined text as the raw message and sets validity
 * from its own Parse call. Tokens run result, month, day, year, hour, minute, second, zone.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public class SystemTimeResponse : VertXResponse
    {
        private DateTime m_dtDeviceDateTime;

        public DateTime DeviceDateTime
        {
            get
            {
                return this.m_dtDeviceDateTime;
            }
        }

        public SystemTimeResponse(string sDate, string sTime, string szTimeZone)
          : base(null)
        {
            this.Code = 1019;
            var source = new string[8];
            // sDate is split on '/' with its first part used as the year, and sTime on ':' as
            // hour, minute, second. Fewer parts throw IndexOutOfRangeException.
            var dateParts = sDate.Split('/');
            var timeParts = sTime.Split(':');
            source[0] = "0";
            source[1] = dateParts[1];
            source[2] = dateParts[2];
            source[3] = dateParts[0];
            source[4] = timeParts[0];
            source[5] = timeParts[1];
            source[6] = timeParts[2];
            source[7] = szTimeZone;
            this.m_sRawMessage = string.Join(";", source);
            this.m_fIsValid = this.Parse(source);
        }

        public SystemTimeResponse(string sData)
          : base(sData)
        {
            this.Code = 1019;
        }

        protected override bool Parse(string[] arrTokens)
        {
            bool parsed = false;
            if (arrTokens.Length >= 7 && this.ParseResult(arrTokens))
            {
                // Token 3 is the year, 1 the month and 2 the day. The zone token is not used. An
                // impossible value such as month 13 makes the DateTime constructor throw.
                m_dtDeviceDateTime = new DateTime(int.Parse(arrTokens[3]), int.Parse(arrTokens[1]), int.Parse(arrTokens[2]), int.Parse(arrTokens[4]), int.Parse(arrTokens[5]), int.Parse(arrTokens[6]));
                parsed = true;
            }
            return parsed;
        }
    }
}
