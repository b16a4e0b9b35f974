// Example of 027 (Lantedor.Security.Cryptography.SRTP): holds the given number of SRTP handlers at once, then
// disposes them in reverse, printing after each step whether libsrtp is up. The first handler brings libsrtp up;
// only that one shuts it down again.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Lantedor.Security.Cryptography.SRTP;

internal static class Program
{
    [DllImport("libsrtp2.so.1")] private static extern int srtp_init();
    [DllImport("libsrtp2.so.1")] private static extern int srtp_shutdown();

    /// <summary>libsrtp's own answer: srtp_init refuses with BadParam while libsrtp is up (a probe that brings it up takes it down again).</summary>
    private static string LibSrtpState()
    {
        var status = (SrtpResultCode)srtp_init();
        if (status == SrtpResultCode.Ok)
            srtp_shutdown();
        return status == SrtpResultCode.BadParam ? "up" : "down";
    }

    /// <summary>Usage: SrtpHandlerExample [handlers] (default 2).</summary>
    private static void Main(string[] args)
    {
        var count = args.Length > 0 ? int.Parse(args[0]) : 2;
        var handlers = new Stack<ManagedSRTPHandler>();
        Console.WriteLine($"before: libsrtp {LibSrtpState()}");
        for (var i = 1; i <= count; i++)
        {
            handlers.Push(new ManagedSRTPHandler());
            Console.WriteLine($"handler {i} created: libsrtp {LibSrtpState()}");
        }
        for (var i = count; i >= 1; i--)
        {
            handlers.Pop().Dispose();
            Console.WriteLine($"handler {i} disposed: libsrtp {LibSrtpState()}");
        }
    }
}
