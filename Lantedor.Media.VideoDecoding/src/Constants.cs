/*
 * Gives the fixed settings shared by the benchmark code: where the frame data lives, which
 * resolutions and codecs are covered, how each codec and resolution pair maps to a frames folder,
 * and a warmed-up averaging helper.
 */
using System;
using System.IO;
using Lantedor.Media.Common;
using Lantedor.Media.Common.Hardware;

namespace Lantedor.Media.Video.Decoding
{
	public static class Constants
	{
		public static readonly string ZipFileName = "BenchmarkData.zip";
		/// <summary>
		/// The frames folder sits next to the benchmark data points file, in a subfolder named
		/// "BenchmarkData".
		/// </summary>
		public static readonly string BaseFolderPath = Path.Combine(Path.GetDirectoryName(GpuUsageEvaluator.BenchmarkDataPointsPath), "BenchmarkData");

		public static readonly Resolution[] SupportedResolutions =
		{
			new Resolution(3840, 2160),
			new Resolution(1920, 1080),
			new Resolution(1280, 720),
			new Resolution(854, 480)
		};

		public static readonly EncodingType[] SupportedCodecs = { EncodingType.H264, EncodingType.H265 };

		public static string GetFramesPath(EncodingType encoding, Resolution resolution)
		{
			string encodingFolderName;
			if (encoding == EncodingType.H264)
			{
				encodingFolderName = "h264";
			}
			else if (encoding == EncodingType.H265)
			{
				encodingFolderName = "hevc";
			}
			else
			{
				// Other encodings fall back to their enum member name as the folder name.
				encodingFolderName = Enum.GetName(typeof(EncodingType), encoding);
			}

			// For example, H265 at 1920x1080 resolves to BaseFolderPath/1920x1080_hevc.
			return Path.Combine(BaseFolderPath, string.Format("{0}x{1}_{2}", resolution.Width, resolution.Height, encodingFolderName));
		}

		/// <summary>
		/// Calls func n + 1 times and drops the first result as a warm-up; with n of 0 the float
		/// division gives NaN.
		/// </summary>
		public static float AverageNLastRun(int n, Func<float> func)
		{
			// Warm-up
			func();
			var total = 0.0f;
			for (var i = 0; i < n; i++)
			{
				total += func();
			}

			return total / n;
		}
	}
}
