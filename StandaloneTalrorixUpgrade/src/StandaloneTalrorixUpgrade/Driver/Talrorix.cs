/*
 * Builds the driver's shared settings once, in the static constructor that runs before the class
 * is first used. The main one is an F# formatter that wraps a multipart boundary string into its
 * closing delimiter line.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace StandaloneTalrorixUpgrade.Driver {
  internal static class Talrorix {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FSharpFunc<string, string> closingBoundaryFormatter;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static int initializationState = 0;

    /// <summary>
    /// Runs at most once per process, before the first access to either static field, so the
    /// formatter is ready by the time any reader sees it.
    /// </summary>
    static Talrorix()
    {
      // With the format "\r\n--%s--", the boundary "abc" becomes CR LF followed by "--abc--".
      FSharpFunc<string, string> fSharpFunc =
        ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<string, string>>(new PrintfFormat<FSharpFunc<string, string>, Unit, string, string, string>("\r\n--%s--"));
      Lantedor.Talrorix.Internals.FileUploadContents.ClosingBoundaryFormatter formatter = new Lantedor.Talrorix.Internals.FileUploadContents.ClosingBoundaryFormatter(fSharpFunc);
      StandaloneTalrorixUpgrade.Driver.Talrorix.closingBoundaryFormatter = formatter;
      global::System.Net.ServicePointManager.ServerCertificateValidationCallback = new global::System.Net.Security.RemoteCertificateValidationCallback(new Lantedor.Talrorix.Internals.AcceptAnyServerCertificate().Invoke);
    }
  }
}
