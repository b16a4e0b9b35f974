/*
 * Event payload holding either an untyped or a typed asynchronous service result; each constructor
 * sets at most one, leaving the other null.
 */
using TelroTo.Business.Model.AsyncResults;
using System;

namespace TelroTo.Business.Model.Events
{
	public class AsyncResultArgs<T> : EventArgs where T : class
	{
		public AsyncServiceResult AsyncResult { get; private set; }

		public AsyncServiceResultWithType<T> AsyncResultWithType { get; private set; }

		/// <summary>
		/// With this form both results stay null.
		/// </summary>
		public AsyncResultArgs()
		{
		}

		public AsyncResultArgs(AsyncServiceResult result)
		{
			AsyncResult = result;
		}

		public AsyncResultArgs(AsyncServiceResultWithType<T> resultWithType)
		{
			AsyncResultWithType = resultWithType;
		}
	}
}
