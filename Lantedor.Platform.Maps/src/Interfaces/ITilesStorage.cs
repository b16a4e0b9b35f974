/*
 * Key-addressed storage for tile files. It can check, open with a given FileAccess, rename and
 * delete entries, and reports validation errors through an out list.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using Lantedor.Synergis.Routables.Actions.Diagnostic;

namespace Lantedor.Platform.Maps.Interfaces
{
	public interface ITilesStorage
	{
		void Delete(string fileKey);
		bool Exists(string fileKey);

		string GetFileAccess(string fileKey);

		Stream GetStream(string fileKey, FileAccess access);
		bool IsValid(out IList<DiagnosticLogItem> errors);
		void Rename(string fileKey, string name);
	}
}
