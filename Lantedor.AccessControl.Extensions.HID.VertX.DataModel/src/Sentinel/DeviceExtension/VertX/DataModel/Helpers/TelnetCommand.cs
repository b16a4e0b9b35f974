using System;
using System.Text.RegularExpressions;
using System.Threading;

namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// Represents a command to execute with the expected result
    /// </summary>
    public class TelnetCommand : IDisposable
    {
        bool m_disposed;
        AutoResetEvent m_responseEvent;
        /// <summary>
        /// Multiline lets ^ match at the start of any line, so the prompt can follow the reply text
        /// in the same chunk.
        /// </summary>
        protected const string m_promptPattern = @"^\[[a-z]*[A-Z]*@.*\][0-9]*#";
        protected const string m_newPromptPattern = @"^.*#\s";
        protected bool m_useNewPrompt = false;
        bool m_success;

        /// <summary>
        /// Gets the command.
        /// </summary>
        public string Command { get; private set; }

        /// <summary>
        /// Creates a new telnet command
        /// </summary>
        /// <param name="command"></param>
        public TelnetCommand(string command)
        {
            this.Command = command;
            this.m_responseEvent = new AutoResetEvent(false);
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    if (m_responseEvent != null)
                    {
                        m_responseEvent.Close();
                        m_responseEvent = null;
                    }
                }
            }
            m_disposed = true;
        }


        public void OnCommandFailure()
        {
            // m_success is cleared before signalling so the waiter returns false. The catch covers
            // a call after Dispose.
            m_success = false;
            try
            {
                this.m_responseEvent.Set();
            }
            catch { }
        }


        #endregion

        /// <summary>
        /// Waits until the response for this command is received or the timeout is reached.
        /// </summary>
        /// <param name="waitTimeout">Maximum time to wait for a response</param>
        public bool WaitForResponse(TimeSpan waitTimeout)
        {
            return WaitForResponse((int)waitTimeout.TotalMilliseconds);
        }

        /// <summary>
        /// Waits until the response for this command is received or the timeout is reached.
        /// </summary>
        /// <param name="waitTimeoutMs">Maximum time to wait for a response (ms)</param>
        public bool WaitForResponse(int waitTimeoutMs)
        {
            try
            {
                if (m_responseEvent != null)
                {
                    // A timeout reports failure. Otherwise the result set by SetResponse or
                    // OnCommandFailure is returned. After Dispose no wait happens.
                    if (!m_responseEvent.WaitOne(waitTimeoutMs))
                    {
                        this.m_success = false;
                    }
                }
            }
            catch { }

            return m_success;
        }


        /// <summary>
        /// Processes the response sent by the controller
        /// </summary>
        /// <param name="dataBuffer">Data received from the telnet connection</param>
        /// <param name="dataLength">Length of the received data</param>
        /// <param name="traceData">Data to trace</param>
        public virtual bool ProcessReceivedData(byte[] dataBuffer, int dataLength, out string traceData)
        {
            // Encoding.ASCII turns bytes above 0x7F into '?'.
            var dataString = System.Text.Encoding.ASCII.GetString(dataBuffer, 0, dataLength);
            return ProcessReceivedData(dataString, out traceData);
        }


        /// <summary>
        /// Processes the response sent by the controller
        /// </summary>
        /// <param name="data">Data received from the telnet connection</param>
        /// <param name="traceData">Data to trace</param>
        public virtual bool ProcessReceivedData(string data, out string traceData)
        {
            Match match = null;

            // Check if this response contains the prompt/end of answer character
            if (!m_useNewPrompt)
            {
                match = Regex.Match(data, m_promptPattern, RegexOptions.Multiline);
            }

            // match is null only when m_useNewPrompt is true, so the short-circuit keeps it from
            // being read. If the old prompt is missing, the generic "anything#" prompt is tried.
            if (m_useNewPrompt || !match.Success)
            {
                match = Regex.Match(data, m_newPromptPattern, RegexOptions.Multiline);
                // Once the generic prompt matches, later chunks skip the old pattern. Any chunk
                // where it misses switches back to trying the old pattern first.
                m_useNewPrompt = match.Success;
            }

            traceData = string.Empty;
            if (match.Success == true)
            {
                int startIndex = 0;
                // Remove the first line from the string because it's the echo of
                // the command that was sent.
                var commandLine = Regex.Match(data, string.Format(@"^{0}[\r|\n]*", Regex.Escape(Command ?? string.Empty)), RegexOptions.Singleline);
                // The echo is stripped only when data begins with the command. Otherwise the reply
                // starts at index 0.
                if (commandLine.Success)
                {
                    startIndex = commandLine.Index + commandLine.Length;
                }

                // Drop the prompt from the end of the string, we don't need it.
                var responseString = data.Substring(startIndex, (match.Index - startIndex));

                // set the response
                SetResponse(responseString);
                // Trace everything received before the prompt.
                traceData = responseString;
                return true;
            }
            else return false;
        }

        public virtual bool ProcessReceivedDataNoPrompt(string data, out string traceData)
        {
            // Completes on any data without looking for a prompt.
            SetResponse(data);
            traceData = data;
            return true;
        }

        protected virtual void SetResponse(string response)
        {
            // m_success is set before Set so the released waiter reads true.
            m_success = true;
            m_responseEvent.Set();
        }
    }
}
