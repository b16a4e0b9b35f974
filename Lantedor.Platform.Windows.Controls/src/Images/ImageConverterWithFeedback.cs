namespace Lantedor.Platform.Windows.Controls.Images
{
	using System.Drawing;
	using System.Windows.Media.Imaging;
	using Lantedor.Diagnostics.Logging;
	using Lantedor.Sentinel.Resources;
	using Lantedor.Threading;
	using Lantedor.Windows.Controls;
	using Image = System.Drawing.Image;

	/// <summary>
	/// Handles conversion between System.Drawing.Images and System.Windows.Media.Imaging.BitmapSources.
	/// </summary>
	public class ImageConverterWithFeedback : System.Windows.Threading.DispatcherObject
	{
		/// <summary>
		/// Contains and runs an image transformation function
		/// </summary>
		/// <typeparam name="TIn">Type of image being consumed</typeparam>
		/// <typeparam name="TOut">Type of image being produced</typeparam>
		private abstract class ImageTransformer<TIn, TOut>
		{
			#region Instance Members

			/// <summary>
			/// The transformation input
			/// </summary>
			protected readonly TIn m_data;

			/// <summary>
			/// Represents an async operation that will return a value from a completed async operation.
			/// </summary>
			public AsyncResult<TOut> AsyncResult;

			/// <summary>
			/// Performs the transformation.
			/// </summary>
			/// <returns>The output of the transformation.</returns>
			public abstract TOut PerformConversion();

			/// <summary>
			/// Initializes a new instance of the <see cref="ImageTransformer{TIn, TOut}" /> class.
			/// </summary>
			/// <param name="data">The data.</param>
			protected ImageTransformer(TIn data)
			{
				m_data = data;
			}
			#endregion
		}

		/// <summary>
		/// Handles conversion between System.Windows.Media.Imaging.BitmapSource and System.Drawing.Bitmap.
		/// </summary>
		private class BitmapImageToBitmapConverter : ImageTransformer<BitmapSource, Bitmap>
		{
			/// <summary>
			/// Indicates whether to use Jpeg compression when converting to Bitmap
			/// </summary>
			private readonly bool m_useJpegEncoder;

			/// <summary>
			/// Initializes a new instance of the <see cref="BitmapImageToBitmapConverter" /> class.
			/// </summary>
			/// <param name="data">The bitmap image data.</param>
			public BitmapImageToBitmapConverter(BitmapSource data)
				: this(data, false)
			{
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="BitmapImageToBitmapConverter" /> class.
			/// </summary>
			/// <param name="data">The data.</param>
			/// <param name="useJpegEncoder">if set to <c>true</c> [use jpeg encoder].</param>
			public BitmapImageToBitmapConverter(BitmapSource data, bool useJpegEncoder)
				: base(data)
			{
				// Freezing lets the source be read on a worker thread; a source that cannot be
				// frozen stays bound to its own thread.
				if (data != null && data.CanFreeze && !data.IsFrozen)
				{
					data.Freeze();
				}
				m_useJpegEncoder = useJpegEncoder;
			}

			/// <summary>
			/// Performs the transformation.
			/// </summary>
			/// <returns>The output of the transformation.</returns>
			public override Bitmap PerformConversion()
			{
				// Blocks the worker thread until the image pool finishes the conversion.
				return DispatcherThreadPool.Images.ConvertBitmapImageToBitmapAsync(m_data, m_useJpegEncoder).Result;
			}
		}

		/// <summary>
		/// Handles conversion between System.Drawing.Bitmap and System.Windows.Media.Imaging.BitmapSource.
		/// </summary>
		private class BitmapToBitmapImageConverter : ImageTransformer<Bitmap, BitmapSource>
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="BitmapToBitmapImageConverter" /> class.
			/// </summary>
			/// <param name="data">The bitmap data.</param>
			public BitmapToBitmapImageConverter(Bitmap data) : base(data)
			{
			}

			/// <summary>
			/// Performs the transformation.
			/// </summary>
			/// <returns>The output of the transformation.</returns>
			public override BitmapSource PerformConversion()
			{
				return DispatcherThreadPool.Images.ConvertBitmapToBitmapImageAsync(m_data, false).Result;
			}
		}

		#region Instance Members

		/// <summary>
		/// Contains current transformation function.
		/// Allows consumer to call End___(...) after transformation is complete
		/// </summary>
		private object m_currentTransformation;

		/// <summary>
		/// Our loading/waiting dialog
		/// </summary>
		private EmoWaitingDlg m_waitingDlg;

		/// <summary>
		/// Converts System.Windows.Media.Imaging.BitmapSource to System.Drawing.Image.
		/// </summary>
		/// <param name="bitmapSource">Source bitmap to convert.</param>
		/// <returns>Converted System.Drawing.Image.</returns>
		public Image ConvertBitmapImageToBitmap(BitmapSource bitmapSource)
		{
			return ConvertBitmapImageToBitmap(bitmapSource, false);
		}

		/// <summary>
		/// Converts the bitmap image to bitmap.
		/// </summary>
		/// <param name="bitmapSource">The bitmap source.</param>
		/// <param name="useJpegEncoder">if set to <c>true</c> [use jpeg encoder].</param>
		/// <returns>The converted bitmap.</returns>
		public Image ConvertBitmapImageToBitmap(BitmapSource bitmapSource, bool useJpegEncoder)
		{
			// Only one conversion is tracked at a time; a new call replaces the previous
			// transformer.
			m_currentTransformation = new BitmapImageToBitmapConverter(bitmapSource, useJpegEncoder);
			// Queued before the dialog opens, because ShowDialog blocks this thread until the
			// worker closes it.
			PerformConversionInWorkerThread(m_currentTransformation as BitmapImageToBitmapConverter);
			// Modal and nested: the message loop keeps running, so the worker can close the dialog
			// through Dispatcher.Invoke.
			ShowWaitingPopup(true);

			Bitmap bitmap;
			// Runs after the dialog closes, which the worker does only once the result or the
			// exception has been stored.
			EndConversion<BitmapSource, Bitmap>(out bitmap);
			return bitmap;
		}

		/// <summary>
		/// Converts System.Drawing.Bitmap to System.Windows.Media.Imaging.BitmapSource.
		/// </summary>
		/// <param name="bitmap">Source bitmap to convert.</param>
		/// <returns>Converted System.Windows.Media.Imaging.BitmapSource.</returns>
		public BitmapSource ConvertBitmapToBitmapImage(Bitmap bitmap)
		{
			m_currentTransformation = new BitmapToBitmapImageConverter(bitmap);
			PerformConversionInWorkerThread(m_currentTransformation as BitmapToBitmapImageConverter);
			ShowWaitingPopup(true);

			BitmapSource bitmapSource;
			EndConversion<Bitmap, BitmapSource>(out bitmapSource);
			return bitmapSource;
		}

		/// <summary>
		/// Ends the active image conversion.
		/// Call this method after UI transition has started on the dispatcher thread.
		/// </summary>
		/// <typeparam name="TIn">Type of image being consumed</typeparam>
		/// <typeparam name="TOut">Type of image being produced</typeparam>
		/// <param name="output">Output image</param>
		private void EndConversion<TIn, TOut>(out TOut output) where TOut : class
		{
			output = default(TOut);

			try
			{
				// A wrong TIn/TOut pairing makes the cast fail and leaves output null.
				var transformer = m_currentTransformation as ImageTransformer<TIn, TOut>;
				if (transformer != null && transformer.AsyncResult != null)
				{
					transformer.AsyncResult.EndInvoke();
					output = transformer.AsyncResult.Result;
				}
			}
			catch (System.Exception)
			{
				// Task.EndInvoke already called
			}
			finally
			{
				// Closes the dialog again in case the worker has not closed it.
				Dispatcher.Invoke(new System.Action<bool>(ShowWaitingPopup), false);
			}
		}

		/// <summary>
		/// Performs an image transformation on a background thread.
		/// </summary>
		/// <typeparam name="TIn">Type of image being consumed</typeparam>
		/// <typeparam name="TOut">Type of image being produced</typeparam>
		/// <param name="imgTransformer">Container object that performs the conversion.</param>
		private void PerformConversionInWorkerThread<TIn, TOut>(ImageTransformer<TIn, TOut> imgTransformer)
		{
			// Created before queuing so EndConversion always finds a result object to wait on.
			imgTransformer.AsyncResult = new AsyncResult<TOut>();

			System.Threading.ThreadPool.QueueUserWorkItem(_ =>
			{
				try
				{
					// Perform the transformation
					TOut result = imgTransformer.PerformConversion();
					imgTransformer.AsyncResult.Complete(result);
				}
				catch (System.Exception exception)
				{
					imgTransformer.AsyncResult.Complete(exception);
				}
				finally
				{
					// Closing the dialog ends ShowDialog and lets the waiting caller continue; the
					// dialog must be closed even after an exception.
					Dispatcher.Invoke(new System.Action<bool>(ShowWaitingPopup), false);
				}
			});
		}

		/// <summary>
		/// Shows a modal waiting dialog while the conversion is being performed.
		/// </summary>
		/// <param name="show">if set to <c>true</c> the dialog will show.</param>
		private void ShowWaitingPopup(bool show)
		{
			if (show)
			{
				// Repeated requests to show do not open a second dialog.
				if (m_waitingDlg == null)
				{
					m_waitingDlg = new EmoWaitingDlg(TLanguage.GetString(8909));

					var mainWindow = System.Windows.Application.Current.MainWindow;
					if (mainWindow != null)
					{
						m_waitingDlg.Owner = mainWindow;
					}

					m_waitingDlg.ShowDialog();
				}
			}
			else
			{
				if (m_waitingDlg != null)
				{
					// Cleared before Close so the dialog stops waiting before it shuts.
					m_waitingDlg.IsWaiting = false;
					m_waitingDlg.Close();
					m_waitingDlg.Dispose();
					// Set back to null so the next conversion can open a new dialog and a second
					// hide does nothing.
					m_waitingDlg = null;
				}
			}
		}

		#endregion
	}
}
