/*
 * Mutable package description: identity, names, hash, download location, kind, size and version,
 * all settable without validation.
 */
using System;

namespace TelroTo.Business.Model.Gpacks
{
	public class Gpack
	{
		public int GpackId { get; set; }

		public Guid ProductId { get; set; }

		public string Name { get; set; }

		public string DisplayName { get; set; }

		public string Hash { get; set; }

		public string DownloadUrl { get; set; }

		public GpackType GpackType { get; set; }

		public long FileSize { get; set; }

		public Version Version { get; set; }
	}
}
