/*
 * Logon details: host, user name, password and whether to use the demo certificate; strings
 * default to empty.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    public class UserCredentials
    {
        public string Host { get; set; } = "";
        public string Username { get; set; } = "";
        public string Password { get; set; } = "";
        public bool UseDemoCertificate { get; set; }
    }
}
