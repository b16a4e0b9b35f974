// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.AutoVu.Plate (a licence plate: its number and the state that issued it).
namespace Lantedor.Synergis.Common.Interfaces.AutoVu
{
    public class Plate
    {
        public Plate(string number)
        {
            Number = number ?? string.Empty;
        }

        public string Number { get; }

        public string State { get; set; }

        public override string ToString() => Number;
    }
}
