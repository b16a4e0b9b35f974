// Stand-in for the host platform's parking location (zone and spot) of a parking facility rule (mobile licence plate inventory).
namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    public interface IMlpiLocation
    {
        System.Guid UniqueId { get; }

        /// <summary>The parts of the location's name (e.g. row, zone).</summary>
        System.Collections.Generic.List<string> Tokens { get; }

        /// <summary>The location's name: its parts in order.</summary>
        string GetName();
    }
}
