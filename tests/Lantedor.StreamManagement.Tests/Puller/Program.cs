using System;
using Lantedor.StreamManagement;

// Usage: Puller <mapName> <min> <max> <count> — prints the values pulled, one a line.
internal static class Program
{
    private static void Main(string[] args)
    {
        var allocator = new InterProcessIntAllocator(args[0], ushort.Parse(args[1]), ushort.Parse(args[2]));
        for (var i = 0; i < int.Parse(args[3]); i++)
            Console.WriteLine(allocator.Pull());
    }
}
