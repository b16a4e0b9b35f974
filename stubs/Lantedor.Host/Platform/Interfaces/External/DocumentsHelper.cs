// Stand-in for the host platform's access to the documents installed with the product (the Documents folder beside the program).
using System.IO;

namespace Lantedor.Platform.Interfaces.External
{
    public static class DocumentsHelper
    {
        /// <summary>The installed document of that file name, opened for reading; FileNotFoundException when it is not installed.</summary>
        public static Stream RetrieveDocument(string fileName)
        {
            string path = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Documents", fileName);
            return File.OpenRead(path);
        }
    }
}
