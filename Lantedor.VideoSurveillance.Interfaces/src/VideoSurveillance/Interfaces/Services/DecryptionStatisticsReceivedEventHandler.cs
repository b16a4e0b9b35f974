namespace Lantedor.VideoSurveillance.Interfaces.Services
{
	/// <summary>
	/// Definition of a <see cref="E:Lantedor.VideoSurveillance.Interfaces.Services.IEncryptionAsyncService.DecryptionStatsReceived" /> event handler.
	/// </summary>
	/// <param name="sender">The object that raised the event.</param>
	/// <param name="e">An object that encapsulates the event arguments.</param>
	public delegate void DecryptionStatisticsReceivedEventHandler(object sender, DecryptionStatisticsReceivedEventArgs e);
}
