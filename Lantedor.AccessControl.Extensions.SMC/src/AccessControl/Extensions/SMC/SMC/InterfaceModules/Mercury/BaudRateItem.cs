/*
 * Holds the baud rate and ribbon baud rate chosen for one MercuryPort as WPF dependency
 * properties, so a view can bind to and edit them. MercuryAdvancedSettings keeps a collection of
 * these items and builds a new one for each item when it copies settings.
 */
using System.Linq.Expressions;
using System.Windows;
using Lantedor.AccessControl.Common.Enumerations;
using Lantedor.Sentinel.Common.Config.Enumerations;

namespace Lantedor.AccessControl.Extensions.SMC.SMC.InterfaceModules.Mercury
{
    public class BaudRateItem : DependencyObject
    {
        /// <summary>
        /// Both rates start at MercuryInterfaceHelper.DefaultBaudRate, cast to uint, and keep that
        /// value until one is set; the port-only constructor leaves them there.
        /// </summary>
        public static readonly DependencyProperty BaudRateProperty =
            DependencyProperty.Register("BaudRate", typeof(uint), typeof(BaudRateItem),
                new PropertyMetadata((uint)MercuryInterfaceHelper.DefaultBaudRate));

        public static readonly DependencyProperty RibbonBaudRateProperty =
            DependencyProperty.Register("RibbonBaudRate", typeof(uint), typeof(BaudRateItem),
                new PropertyMetadata((uint)MercuryInterfaceHelper.DefaultBaudRate));

        /// <summary>
        /// No metadata is given, so Port holds the default value of the MercuryPort type until the
        /// constructor sets it.
        /// </summary>
        public static readonly DependencyProperty PortProperty = DependencyProperty.Register("Port",
            typeof(MercuryPort), typeof(BaudRateItem));

        public uint BaudRate
        {
            get
            {
                return (uint) GetValue(BaudRateProperty);
            }
            set
            {
                SetValue(BaudRateProperty, value);
            }
        }

        public uint RibbonBaudRate
        {
            get
            {
                return (uint)GetValue(RibbonBaudRateProperty);
            }
            set
            {
                SetValue(RibbonBaudRateProperty, value);
            }
        }

        public MercuryPort Port
        {
            get
            {
                return (MercuryPort) GetValue(PortProperty);
            }
            set
            {
                SetValue(PortProperty, value);
            }
        }

        public BaudRateItem(MercuryPort port)
        {
            Port = port;
        }

        /// <summary>
        /// Chains to the port-only constructor first, then stores both Bauds values as their uint
        /// equivalents.
        /// </summary>
        public BaudRateItem(MercuryPort port, Bauds baudRate, Bauds ribbonBaudRate) : this(port)
        {
            BaudRate = (uint) baudRate;
            RibbonBaudRate = (uint) ribbonBaudRate;
        }
    }
}
