using System;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Maintenance
{
    /// <summary>
    /// One reason an entity can be put in maintenance mode: its name, the description written on the entities, the
    /// colour it shows with and its id (<see cref="Guid.Empty"/> for "no reason").
    /// </summary>
    public class MaintenanceReasonsItem
    {
        public MaintenanceReasonsItem(string name, string description, Brush color, Guid id)
        {
            Name = name;
            Description = description;
            Color = color;
            Id = id;
        }

        public string Name { get; }

        public string Description { get; }

        public Brush Color { get; }

        public Guid Id { get; }

        public override string ToString() => Name;
    }
}
