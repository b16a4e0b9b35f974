/*
 * Base for map items drawn as a WPF Polygon. InitializeShape builds the polygon from a map shape's
 * background, border colour and left border thickness. Without a shape object, it uses the default
 * shape style and a 100 by 100 square. It then tells PointsChanged listeners before the base
 * initialization runs. Arrangement stretches the polygon over the whole space given to the item.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.MapObjects;

namespace Lantedor.Platform.Maps.Items
{
	public abstract class ShapedEntityItem : PolygonShapeItem, IPolygonItem
	{
		public event EventHandler PointsChanged;

		static ShapedEntityItem()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ShapedEntityItem), new FrameworkPropertyMetadata(typeof(ShapedEntityItem)));
		}

		protected ShapedEntityItem(MOPolygon entity)
			: base(entity)
		{
		}

		public ShapedEntityItem(Guid entityId)
			: this()
		{
			// Chains to the parameterless constructor, so EntityId is set only after base
			// construction is complete.
			EntityId = entityId;
		}

		protected ShapedEntityItem()
		{
		}

		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			base.ArrangeOverride(arrangeBounds);
			// The polygon is placed at the origin and spans the full bounds; the base result is
			// ignored and the given size is returned.
			Shape.Arrange(new Rect(0.0, 0.0, arrangeBounds.Width, arrangeBounds.Height));
			return arrangeBounds;
		}

		protected override void InitializeShape(MOShape moShape)
		{
            if (moShape != null)
			{
				// Only the left edge of BorderThickness sets the stroke width, and no points are
				// assigned in this branch.
				Shape = new Polygon
				{
					Fill = new SolidColorBrush(moShape.Background),
					Stroke = new SolidColorBrush(moShape.BorderColor),
					StrokeThickness = moShape.BorderThickness.Left
				};
			}
			else
			{
				Shape = new Polygon
				{
					Fill = ShapeItem.ShapeDefaultStyle.Fill,
					Stroke = ShapeItem.ShapeDefaultStyle.Stroke,
					StrokeThickness = ShapeItem.ShapeDefaultStyle.StrokeThickness,
					Points = new PointCollection(new List<Point>
					{
						new Point(0.0, 0.0),
						new Point(100.0, 0.0),
						new Point(100.0, 100.0),
						new Point(0.0, 100.0)
					})
				};
			}
			// Listeners are notified before base.InitializeShape runs.
			OnPointsChanged();
			base.InitializeShape(moShape);
		}

		protected override void OnPointsChanged()
		{
			// Copying the delegate first means a handler removed between the null check and the
			// call cannot cause a null invocation.
			EventHandler pointsChanged = this.PointsChanged;
			if (pointsChanged != null)
			{
				pointsChanged(this, EventArgs.Empty);
			}
		}
	}
}
