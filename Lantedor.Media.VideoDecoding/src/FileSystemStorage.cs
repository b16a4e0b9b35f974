/*
 * Holds the disk input and output for the benchmark: XML load and save of the benchmark data,
 * frame loading, and unpacking the frame archive. Call EnsureFramesExist before reading frames so
 * that the folders built by Constants.GetFramesPath are present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Diagnostics.Logging;
using Lantedor.Media.Common.Hardware;

namespace Lantedor.Media.Video.Decoding
{
	public static class FileSystemStorage
	{
		public static BenchmarkData ReadBenchmarkDataFromFile()
		{
			try
			{
				using (var reader = new StreamReader(GpuUsageEvaluator.BenchmarkDataPointsPath))
				{
					var serializer = new XmlSerializer(typeof(BenchmarkData));
					return serializer.Deserialize(reader) as BenchmarkData;
				}
			}
			catch (Exception ex)
			{
				// A read failure is logged and turned into null, so callers must treat null as "no
				// saved data".
				GlobalLogManager.GetClassLogger(typeof(GpuUsageEvaluator)).Info?.Trace(ex, "Could not read benchmark data...");
				return null;
			}
		}

		public static void WriteBenchmarkDataToFile(BenchmarkData result)
		{
			var serializer = new XmlSerializer(typeof(BenchmarkData));
			var path = GpuUsageEvaluator.BenchmarkDataPointsPath;
			// Replaces any existing file at the path with the indented XML.
			using (var writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = true }))
			{
				serializer.Serialize(writer, result);
			}
		}

		public static IEnumerable<EncodedFrame> GetEncodedFrames(string folderPath)
		{
			// Each file name without its extension must parse as a long, or a FormatException is
			// thrown. Sorting is numeric, so "9" comes before "10". Each file is read only when
			// the sequence is enumerated.
			return Directory.EnumerateFiles(folderPath)
							.Select(x => Tuple.Create(x, long.Parse(Path.GetFileNameWithoutExtension(x))))
							.OrderBy(y => y.Item2)
							.Select(z => new EncodedFrame(z.Item2, File.ReadAllBytes(z.Item1)));
		}

		public static byte[] GetRenderFrames(string filePath) => File.ReadAllBytes(filePath);

		public static void EnsureFramesExist()
		{
			// Unpacks only when the folder is missing, so a folder that exists but is partly
			// filled is left as it is.
			if (!Directory.Exists(Constants.BaseFolderPath))
			{
				try
				{
					ZipFile.ExtractToDirectory(Constants.ZipFileName, Constants.BaseFolderPath);
				}
				catch (Exception ex)
				{
					throw new InvalidOperationException("Could not find required benchmark files", ex);
				}
			}
		}
	}
}
