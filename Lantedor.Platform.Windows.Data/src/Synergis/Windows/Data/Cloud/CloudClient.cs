/*
 * Uploads local files to a cloud store in the background and tracks whether the configured server
 * answers. Each upload gets its own BackgroundWorker, kept in a map keyed by the file until its
 * completion handler removes and disposes it. The worker posts the file's metadata to the server's
 * data API, reads back an id and a blob URL, and writes the file to that blob in 1 MiB blocks
 * while reporting progress. Unless cancellation was flagged, it then marks the server record
 * complete with a PUT. Progress and completion reach callers through the two events.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using Lantedor.Configuration;
using Lantedor.Diagnostics.Logging;
using Lantedor.Net.FileTransfer;
using Lantedor.Synergis.Configuration.Settings.Sections;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.RetryPolicies;
using System;

namespace Lantedor.Synergis.Windows.Data.Cloud
{
    public class CloudClient : IDisposable
    {
        #region Variables

        /// <summary>
        /// 1 MiB (1,048,576 bytes) per block; this size also sets the progress step and the buffer
        /// reused for every block.
        /// </summary>
        private const int UploadBlockSize = 1 * 1024 * 1024;

        // Logger instance used by app
        private readonly ILogger m_logger;

        /// <summary>
        /// One worker per upload in flight, added in Upload and removed in OnUploadWorkerCompleted
        /// or Dispose.
        /// </summary>
        private readonly Dictionary<CloudFile, BackgroundWorker> m_workers = new Dictionary<CloudFile, BackgroundWorker>();

        #endregion

        #region Interface

        /// <summary>
        /// Stays false until the HEAD request queued by the constructor gets a response, and stays
        /// false if that request fails.
        /// </summary>
        public bool IsServerOnline { get; private set; }

        public string ServerAddress { get; private set; }

        #endregion

        #region Event Handlers

        public event EventHandler<UploadCompletedEventArgs> UploadCompleted;

        public event EventHandler<UploadProgressChangedEventArgs> UploadProgressChanged;

        #endregion

        #region Creation and destruction

        public CloudClient()
        {
            // The address must be set before the status check is queued, because
            // RefreshServerStatus reads it on a pool thread.
            m_logger = GlobalLogManager.CreateInstanceLogger(this);

            var settings = GlobalConfigurationManager.GetConfigurationSection<ServerDiagnosticSection>("GeneralSettings");
            ServerAddress = settings.WebAddress;

            // The status check runs off the constructor's thread, so construction does not wait
            // for the network.
            ThreadPool.QueueUserWorkItem(
                _ => RefreshServerStatus());
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~CloudClient()
        {
            Dispose(false);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Asks each running worker to stop, then unhooks and disposes it.
                foreach (var worker in m_workers)
                {
                    worker.Value.CancelAsync();
                    DisposeWorker(worker.Value);
                }

                m_workers.Clear();
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Called after we got a response to the server status request
        /// </summary>
        private void OnRefreshServerStatusResponseReceived(IAsyncResult ar)
        {
            bool isServerOnline = false;
            // The request object was passed as the async state in RefreshServerStatus, so it is
            // recovered here to end the call.
            HttpWebRequest request = (HttpWebRequest)ar.AsyncState;

            try
            {
                // Close after receiving the response
                WebResponse response = request.EndGetResponse(ar);
                response.Close();
                isServerOnline = true;
            }
            catch (WebException e)
            {
                // A failed or refused request is logged as a warning and leaves the server marked
                // offline.
                m_logger.TraceWarning(e, "OnRefreshServerStatusResponseReceived");
            }
            catch (Exception e)
            {
                m_logger.TraceError(e, "OnRefreshServerStatusResponseReceived");
            }

            // Assigned once after the try, so any exception path publishes false.
            IsServerOnline = isServerOnline;
        }

        private void OnUploadWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When DoWork threw, BackgroundWorker rethrows on reading Result, so the file is found
            // by matching the sender against the stored workers.
            CloudFile cloudFile = e.Error == null
                ? (CloudFile)e.Result
                : m_workers.FirstOrDefault(pair => pair.Value == sender).Key;
            // Only a file still in the map raises UploadCompleted, so a worker already removed by
            // Dispose produces no event.
            if (cloudFile != null && m_workers.TryGetValue(cloudFile, out BackgroundWorker worker))
            {
                m_workers.Remove(cloudFile);

                DisposeWorker(worker);

                if (UploadCompleted != null)
                {
                    UploadCompleted(this, new UploadCompletedEventArgs
                    {
                        File = cloudFile,
                        IsSuccess = e.Error == null
                    });
                }
            }
        }

        private void OnUploadWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            CloudFile cloudFile = (CloudFile)e.Argument;
            // Set first so the completion handler can read the file back when the work ends
            // without an error.
            e.Result = cloudFile;

            HttpWebResponse response = null;

            try
            {
                // 1. Create new archive
                m_logger.TraceInformation("OnUploadWorkerDoWork {0} {1}", cloudFile.Name, cloudFile.Tags);

                var values = new Dictionary<string, string>();
                values.Add("FileName", cloudFile.Name);
                values.Add("DataType", cloudFile.Type);
                values.Add("Tags", cloudFile.Tags);

                // Step 1 creates the server record; the reply is expected to carry the new
                // record's Id and a blob Url.
                HttpWebRequest request = InitializeWebRequest($"{ServerAddress}/api/Data", cloudFile.Username, cloudFile.Password);
                request.Method = "POST";
                request.ContentType = "application/json";
                using (var stream = request.GetRequestStream())
                {
                    string json = ToJson(values);
                    byte[] jsonBytes = System.Text.Encoding.UTF8.GetBytes(json);
                    stream.Write(jsonBytes, 0, jsonBytes.Length);
                    stream.Flush();
                }

                string result;
                using (var webResponse = request.GetResponse())
                using (var responseStream = webResponse.GetResponseStream())
                using (var reader = new StreamReader(responseStream))
                    result = reader.ReadToEnd();

                var responseResult = new GetUrlResponse();
                // The response text is turned into UTF-16 bytes for the serializer, which reads
                // them as JSON.
                using (var responseStream = new MemoryStream(Encoding.Unicode.GetBytes(result)))
                {
                    var dataContractJsonSerializer = new DataContractJsonSerializer(responseResult.GetType());
                    responseResult = (GetUrlResponse)dataContractJsonSerializer.ReadObject(responseStream);
                }

                // The blob is reached through the URL the server returned, with no separate
                // storage credentials.
                CloudBlockBlob blob = new CloudBlockBlob(new Uri(responseResult.Url));
                blob.Properties.ContentType = "application/octet-stream";

                // 2. Upload file to Azure
                Upload(worker, e, cloudFile, blob);

                // 3. Mark archive as completed
                if (!e.Cancel)
                {
                    values = new Dictionary<string, string>();
                    values.Add("UploadCompleted", "true");

                    // The Id from step 1 selects the record to update.
                    request = InitializeWebRequest(
                        $"{ServerAddress}/api/Data/{responseResult.Id}",
                        cloudFile.Username,
                        cloudFile.Password);
                    request.Method = "PUT";
                    request.ContentType = "application/json";
                    string json = ToJson(values);
                    byte[] jsonBytes = System.Text.Encoding.UTF8.GetBytes(json);
                    using (var stream = request.GetRequestStream())
                    {
                        stream.Write(jsonBytes, 0, jsonBytes.Length);
                        stream.Flush();
                    }

                    response = (HttpWebResponse)request.GetResponse();
                }
            }
            catch (Exception ex)
            {
                m_logger.TraceError(ex, "OnUploadWorkerDoWork");
                // Rethrown so BackgroundWorker passes it to the completion handler as e.Error.
                throw;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
        }

        private void OnUploadWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            CloudFile cloudFile = (CloudFile)e.UserState;

            UploadProgressChanged?.Invoke(this, new UploadProgressChangedEventArgs
            {
                File = cloudFile,
                Progress = e.ProgressPercentage
            });
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true only when the System call succeeds and the User call fails.
        /// </summary>
        public bool AreCredentialsValid(string username, string password) {
            HttpWebRequest request = InitializeWebRequest($"{ServerAddress}/api/System", username, password);
            HttpWebResponse response = null;

            try
            {
                // Any failure here, such as rejected credentials or an unreachable server, ends in
                // the outer catch and returns false.
                response = (HttpWebResponse)request.GetResponse();

                // Make sure it do not have ManageData access.
                HttpWebResponse uploadTestResponse = null;

                HttpWebRequest uploadTestRequest = InitializeWebRequest($"{ServerAddress}/api/User", username, password);
                try
                {
                    uploadTestResponse = (HttpWebResponse)uploadTestRequest.GetResponse();
                }
                catch (Exception)
                {
                    // Failing to reach the User endpoint is the accepted case: the account can log
                    // in but lacks that access.
                    return true;
                }
                finally
                {
                    if(uploadTestResponse != null)
                    {
                        uploadTestResponse.Close();
                    }
                }

                // Reaching the User endpoint means the account has more access than allowed, so it
                // is rejected.
                return false;
            }
            catch(Exception)
            {
                return false;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
        }

        public void Upload(Guid fileId, string filePath, string fileType, string tags, string username, string password)
        {
            // The file's size is read in the CloudFile constructor, before the worker starts.
            var file = new CloudFile(fileId, filePath, fileType, tags, username, password);

            var worker = new BackgroundWorker();

            InitializeWorker(worker);

            m_workers.Add(file, worker);

            // The worker starts at once; progress and completion arrive later through the events.
            worker.RunWorkerAsync(file);
        }

        #endregion

        #region Private Methods   

        private void DisposeWorker(BackgroundWorker worker)
        {
            if (worker == null)
                return;

            // Unhooking before Dispose stops a disposed worker from calling back into this client.
            worker.DoWork -= OnUploadWorkerDoWork;
            worker.ProgressChanged -= OnUploadWorkerProgressChanged;
            worker.RunWorkerCompleted -= OnUploadWorkerCompleted;
            worker.Dispose();
        }

        private HttpWebRequest InitializeWebRequest(string uri, string username, string password)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Accept = "application/json";

            var encoding = new ASCIIEncoding();
            // Basic authentication: "user:pass" is ASCII-encoded and Base64-encoded, so "a:b"
            // gives "Basic YTpi".
            var bytes = encoding.GetBytes($"{username}:{password}");
            var auth = Convert.ToBase64String(bytes);
            request.Headers.Add("Authorization", $"Basic {auth}");

            return request;
        }

        private void InitializeWorker(BackgroundWorker worker)
        {
            if (worker == null)
                return;

            // Progress and cancellation have to be enabled here, or ReportProgress and CancelAsync
            // throw.
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += OnUploadWorkerDoWork;
            worker.ProgressChanged += OnUploadWorkerProgressChanged;
            worker.RunWorkerCompleted += OnUploadWorkerCompleted;
        }

        /// <summary>
        /// Will send a web request (head) to the server to see if we can get an answer, if we do the server is considered active
        /// </summary>
        private void RefreshServerStatus()
        {
            var request = (HttpWebRequest)WebRequest.Create(ServerAddress);
            // Redirects are not followed, so the server's own reply decides the status.
            request.AllowAutoRedirect = false;
            request.Method = "HEAD";
            // Sent asynchronously; OnRefreshServerStatusResponseReceived updates IsServerOnline
            // when it completes.
            request.BeginGetResponse(OnRefreshServerStatusResponseReceived, request);
        }

        private string ToJson(Dictionary<string,string> dict)
        {
            var sb = new StringBuilder();
            // An empty dictionary yields an empty string, not "{}".
            if (dict.Count > 0)
            {
                sb.Append("{");
                foreach (var e in dict)
                    sb.AppendFormat("\"{0}\":\"{1}\",", e.Key, e.Value);
                sb.Remove(sb.Length - 1, 1);
                sb.Append("}");
            }

            return sb.ToString();
        }

        private void Upload(BackgroundWorker worker, DoWorkEventArgs args, CloudFile cloudFile, CloudBlockBlob blob)
        {
            // Number of 1 MiB blocks rounded up, so a 2.5 MiB file gives 3.
            int totalBlockCount = (int)Math.Ceiling(cloudFile.Size / (double)UploadBlockSize);

            var blockIds = new List<string>();

            // The file is opened again here, so it must still exist at the path given to Upload.
            using (FileStream fileStream = File.OpenRead(cloudFile.Path))
            {
                int blockId = 0;
                byte[] buffer = new byte[UploadBlockSize];
                int bytesRead;
                while ((bytesRead = fileStream.Read(buffer, 0, UploadBlockSize)) > 0)
                {
                    // Cancellation only sets the flag that OnUploadWorkerDoWork checks after this
                    // method returns.
                    if (worker.CancellationPending)
                        args.Cancel = true;

                    // Block 0 is named from "0000", block 12 from "0012"; the four-digit width
                    // keeps every block ID the same length, as Azure requires within one blob.
                    string blockName = Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture, "{0:D4}", blockId)));

                    // Wraps only the bytes read, so a short final block does not send stale bytes
                    // left in the buffer.
                    using (MemoryStream memoryStream = new MemoryStream(buffer, 0, bytesRead))
                    {
                        blob.PutBlock(blockName, memoryStream, null, null, new BlobRequestOptions
                        {
                            RetryPolicy = new LinearRetry(TimeSpan.FromSeconds(10), 3)
                        }, null);
                    }

                    blockIds.Add(blockName);

                    blockId++;

                    // For the 3-block example, progress reports 33, 66 and then 100 as each block
                    // finishes.
                    var progressPercentage = blockId * 100 / totalBlockCount;
                    worker.ReportProgress(progressPercentage, cloudFile);
                }
            }

            // Commits the uploaded blocks in read order; until this call they are not part of the
            // blob's content.
            blob.PutBlockList(blockIds);
        }
        #endregion

        #region Util Classes

        /// <summary>
        /// Shape of the server's reply to the POST in OnUploadWorkerDoWork.
        /// </summary>
        [DataContract]
        public class GetUrlResponse
        {
            [DataMember]
            public int Id { get; set; }

            [DataMember]
            public string Url { get; set; }
        }

        /// <summary>
        /// Holds what one upload needs: the path, the server-side metadata and the credentials for
        /// the API calls.
        /// </summary>
        public class CloudFile
        {
            public Guid Id { get; private set; }
            public string Path { get; set; }
            /// <summary>
            /// The bare file name, without folders, is sent as FileName.
            /// </summary>
            public string Name => System.IO.Path.GetFileName(Path);
            public long Size { get; private set; }
            public string Password { get; set; }
            public string Tags { get; set; }
            public string Username { get; set; }
            public string Type { get; set; }

            public CloudFile(Guid id, string path, string type, string tags, string username, string password)
            {
                Id = id;
                Path = path;
                Type = type;
                Tags = tags;
                Username = username;
                Password = password;

                // Only the size from the out parameter is kept; the hash result is not used here.
                FileHelper.GetMD5HashFromFile(path, out long fileSize);
                Size = fileSize;
            }            
            
            public override int GetHashCode()
            {
                // Hashing by Id spreads the m_workers keys; equality is still by reference because
                // Equals is not overridden.
                return Id.GetHashCode();
            }
        }

        public class UploadCompletedEventArgs : EventArgs
        {
            public CloudFile File { get; set; }
            /// <summary>
            /// False when the worker's DoWork threw.
            /// </summary>
            public bool IsSuccess { get; set; }
        }

        public class UploadProgressChangedEventArgs : EventArgs
        {
            public CloudFile File { get; set; }
            /// <summary>
            /// Percentage of blocks uploaded, from 0 to 100.
            /// </summary>
            public int Progress { get; set; }
        }

        #endregion
    }
}
