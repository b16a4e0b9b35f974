/*
 * Runs a benchmark once, reporting progress through events while it runs.
 */
using System;
using Lantedor.Media.Common.Hardware;
using Lantedor.Video.IO;

namespace Lantedor.Media.Video.Decoding
{
	public interface IBenchmarkRunner
	{
		event EventHandler<ProgressUpdateEventArgs> ProgressChanged;
		BenchmarkResultInfo Run();
	}
}
