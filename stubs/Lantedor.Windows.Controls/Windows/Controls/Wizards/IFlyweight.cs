// Stand-in for Lantedor.Windows.Controls.Wizards.IFlyweight (host WPF toolkit): shared state a wizard step carries.
namespace Lantedor.Windows.Controls.Wizards
{
    public interface IFlyweight
    {
    }
}
