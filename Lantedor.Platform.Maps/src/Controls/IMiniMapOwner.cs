using System;
using System.Windows;
using Lantedor.Mapping.Interface;

namespace Lantedor.Platform.Maps.Controls
{
	/// <summary>
	/// Implemented by a map that hosts a mini map, which reads its view and drives panning and
	/// zooming.
	/// </summary>
	public interface IMiniMapOwner
	{
		/// <summary>
		/// Current map view area
		/// </summary>
		LatLngRectangle ViewArea { get; }

		/// <summary>
		/// Current map engine
		/// </summary>
		IMapEngine MapEngine { get; }

		/// <summary>
		/// Current center point
		/// </summary>
		Geometry.Coordinate CenterPoint { set; get; }

		/// <summary>
		/// Indicates whether the mini map is enabled or not.
		/// </summary>
		bool IsMiniMapEnabled { get; }

		/// <summary>
		/// Lets the mini map refresh when the engine loads, the view moves or the host resizes.
		/// </summary>
		event EventHandler MapEngineLoaded;
		event EventHandler ViewChanged;
		event SizeChangedEventHandler SizeChanged;

		void StartPanning();
		void EndPanning();

		void ZoomIn();
		void ZoomOut();
	}
}
