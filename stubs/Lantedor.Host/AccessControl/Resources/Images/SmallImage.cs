// Stand-in for the host platform's access-control image catalogue (small images); the images are not in this tree, so ImageProvider gives none.
namespace Lantedor.AccessControl.Resources.Images
{
    public enum SmallImage
    {
        None = 0,
        AccessControlGeneral,
        AssaAbloyIPModule,
        AxisA1001,
        EP4502,
        GearBig,
    }
}
