// Stand-in for the host platform's registration of a correlation data source (the data type it provides).
using System;

namespace Lantedor.Platform.Interfaces.Correlation
{
    public interface IDataSourceRegistration
    {
        Guid DataType { get; }

        string DataTypeName { get; }
    }
}
