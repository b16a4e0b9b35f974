using System;

namespace TelroTo.Common.Models
{
  /// <summary>
  /// Any struct implementing IConvertible satisfies the constraint, so T is not limited to enums.
  /// </summary>
  public class Error<T> where T : struct, IConvertible
	{
    /// <summary>
    /// The code returned in the response, determines the type of error that occurred.
    /// </summary>
    public T ErrorCode { get; set; }

    /// <summary>
    /// The message returned in the response from the server.
    /// </summary>
    public string Message { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Error{T}"/> class.
    /// </summary>
    public Error(T errorCode, string message)
    {
      ErrorCode = errorCode;
      Message = message;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Error{T}"/> class.
    /// </summary>
    public Error(T errorCode)
    {
      // Message stays null with this constructor.
      ErrorCode = errorCode;
    }
	}
}
