// Stand-in for the host platform's Lantedor.LicensePlateManagement.BusinessObjects.ReadsBase (a plate read as a report row:
// its columns, named as its properties).
using System.Windows.Media;
using Lantedor.Synergis.Common.Interfaces.AutoVu;

namespace Lantedor.LicensePlateManagement.BusinessObjects
{
    public class ReadsBase
    {
        public PlateRead PlateRead1 { get; set; }

        public ImageSource LprPlateImage { get; set; }

        public ImageSource LprContextImage { get; set; }
    }
}
