/*
 * Declares one method that turns a hostname string into a Uri.
 */
using System;

namespace TelroTo.Business.Helpers
{
    public interface IUriHelper
    {
        Uri GetUriOrDefault(string hostname);
    }
}
