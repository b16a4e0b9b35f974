/*
 * Declares the asynchronous contract for two card-file jobs: building card files from an input
 * file, and dumping a card file to an output file. Each job is a Begin/End pair. The Begin call
 * takes file names, a log file and a log level, and returns an IAsyncResult that must then be
 * passed to the matching End call to get an Int32 result. The two parameter classes hold the same
 * values as serializable data contracts.
 */
using System;
using System.Runtime.Serialization;
using Lantedor.Diagnostics;
using Lantedor.ServiceModel;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder
{
    /// <summary>
    /// Holds the BeginBuildCards arguments other than the callback and state; only members marked
    /// DataMember take part in serialization.
    /// </summary>
    [DataContract]
    public class BuildCardsParameters
    {
        [DataMember]
        public String Path;
        [DataMember]
        public String InputFile;
        [DataMember]
        public String IdentFile;
        [DataMember]
        public String AccessFile;
        [DataMember]
        public String FormatsFile;
        [DataMember]
        public String CardsetFile;
        [DataMember]
        public String LogFile;
        [DataMember]
        public Int32 LogLevel;
    }
    /// <summary>
    /// Matches BuildCardsParameters except that it has OutputFile in place of InputFile.
    /// </summary>
    [DataContract]
    public class DumpCardFileParameters
    {
        [DataMember]
        public String Path;
        [DataMember]
        public String IdentFile;
        [DataMember]
        public String AccessFile;
        [DataMember]
        public String FormatsFile;
        [DataMember]
        public String CardsetFile;
        [DataMember]
        public String OutputFile;
        [DataMember]
        public String LogFile;
        [DataMember]
        public Int32 LogLevel;
    }
    public interface IVertXCardBuilder 
    {
        /// <summary>
        /// In the Begin/End pattern this call returns without waiting for the job; the callback
        /// receives the IAsyncResult, and state travels inside it.
        /// </summary>
        [BeginAsynchronousMethod("BeginBuildCards")]
        IAsyncResult BeginBuildCards(String path,
            String inputfile,
            String identfile,
            String accessfile,
            String fmtsfile,
            String cardsetfile,
            String logfile,
            Int32 loglvl,
            AsyncCallback callback,
            Object state);
        /// <summary>
        /// Both attributes carry the string BeginBuildCards, which pairs this End with its Begin;
        /// pass it the IAsyncResult returned by that Begin.
        /// </summary>
        [EndAsynchronousMethod("BeginBuildCards")]
        Int32 EndBuildCards(IAsyncResult ar);

        [BeginAsynchronousMethod("BeginDumpCardFile")]
        IAsyncResult BeginDumpCardFile(String path,
            String identfile,
            String accessfile,
            String fmtsfile,
            String cardsetfile,
            String outputFile,
            String logfile,
            Int32 loglvl,
            AsyncCallback callback,
            Object state);
        /// <summary>
        /// Pass only an IAsyncResult that came from BeginDumpCardFile.
        /// </summary>
        [EndAsynchronousMethod("BeginDumpCardFile")]
        Int32 EndDumpCardFile(IAsyncResult ar);
    }
}
