/*
 * Draws a free ellipse shape on a map, backed by an MOEllipse map object and a WPF Ellipse, and
 * shows its notification on mouse-over.
 */
namespace Lantedor.Platform.Maps.Items
{
	public class EllipseShapeItem : Lantedor.Platform.Maps.Items.ShapeItem
	{
		public override bool ShowNotificationOnMouseOver
		{
			get
			{
				return true;
			}
		}

		public override System.Guid Type
		{
			get
			{
				return Lantedor.Platform.Maps.Common.EntityTypeId.Ellipse;
			}
		}

		public EllipseShapeItem() : base(null, new System.Windows.Shapes.Ellipse())
		{
		}

		public EllipseShapeItem(Lantedor.Platform.Maps.MapObjects.MOEllipse ellipse) : base(ellipse, new System.Windows.Shapes.Ellipse())
		{
		}

		protected override Lantedor.Platform.Interfaces.Maps.IMapObject CreateMapObject()
		{
			return new Lantedor.Platform.Maps.MapObjects.MOEllipse();
		}

		/// <summary>
		/// Ignores calls without a map engine. Otherwise the base sets the position, and Points is
		/// then refreshed from GetPoints(true) so that it matches the new position.
		/// </summary>
		public override void SetPosition(Lantedor.Mapping.Interface.IMapEngine mapEngine, System.Windows.Media.PointCollection points)
		{
			if (mapEngine == null)
			{
				return;
			}
			base.SetPosition(mapEngine, points);
			base.Points = base.GetPoints(true);
		}
	}
}
