using System;
using Lantedor.Diagnostics;
using Lantedor.Diagnostics.Logging;

using Lantedor.Multimedia.Sound;
using Lantedor.Sentinel.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.FileChache;
using EventArgs = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOffEventArgs;

namespace Lantedor.Synergis.Windows.Data
{
    /// <summary>
    /// This class encapsulate the media player and give a convenient way to play sound in SC
    /// </summary>
    /// <remarks>
    /// Singleton class because we do not allow playing several sounds at the same time
    /// </remarks>
    public sealed class AudioHelper : IDisposable
    {
        #region Fields

        private static AudioHelper s_objInstance; //This class is a singleton, thus this static field is used to hold the instance
        private readonly AudioPlayer m_player;
        private readonly Exception m_playerInitializationException;
        private readonly ILogger m_logger;

        #endregion

        /// <summary> Raised when the sound has finished playing </summary>
        public event EventHandler Completed;

        #region Constructor

        /// <summary>
        /// Private constructor of the class
        /// </summary>
        private AudioHelper(IDatastoreProxy proxy)
        {
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
            if(null == proxy)
            {
                throw new ArgumentNullException();
            }

            // A failure to create the player does not stop construction, so the helper still
            // exists and still stops sound on logoff. The error is kept and thrown again on each
            // later Play or Stop call.
            try
            {
                m_player = new AudioPlayer();
                m_player.Complete += PlayerComplete;
            }
            catch(Exception ex)
            {
                m_logger.TraceError(ex, "The audio player could not be created");
                // When this is set, m_player stays null.
                m_playerInitializationException = ex;
            }

            Proxy = proxy;

            Proxy.LoggedOff += OnLogoff;
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Release used resources</summary>
        public void Dispose()
        {
            // Unsubscribe from the proxy event so the proxy no longer calls into this instance.
            Proxy.LoggedOff -= OnLogoff;

            if(null != m_player)
            {
                // Detach before disposing so a late completion does not raise Completed.
                m_player.Complete -= PlayerComplete;
                m_player.Dispose();
            }
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets a value that indicate whether or not the instance class is already initialized
        /// </summary>
        public static bool IsInitialized
        {
            get
            {
                // True after Initialize even if the player could not be created.
                return s_objInstance != null;
            }
        }

        /// <summary>
        /// Gets the one and only instance of this class
        /// </summary>
        /// <exception cref="NullReferenceException">In case the instance was not yet initialized through AudioHelper.Initialize method</exception>
        public static AudioHelper Instance
        {
            get
            {
                if(s_objInstance == null)
                {
                    throw new NullReferenceException("AudioHelper is not initialized. Call Initialize first.");
                }
                return s_objInstance;
            }
        }
        #endregion

        #region Private Properties
        private IDatastoreProxy Proxy { get; set; }
        #endregion

        #region Publics Methods

        /// <summary>
        /// Initializes the AudioHelper instance
        /// </summary>
        public static void Initialize(IDatastoreProxy proxy)
        {
            // Only the first call creates the instance. Later calls ignore the proxy they pass.
            if(null == s_objInstance)
            {
                s_objInstance = new AudioHelper(proxy);
            }
        }

        /// <summary>
        /// Plays a sound specified by an AudioFile
        /// </summary>
        /// <param name="guidAudioFile">The GUID referencing a valid <see cref="IBOFile"/> audio file to play</param>
        public bool PlaySound(Guid guidAudioFile)
        {
            bool bOperationResult = false;

            // Returns false with no sound if the entity or its cache entry cannot be found.
            var sndFile = Proxy.EntityManager.GetEntity<IBOFile>(guidAudioFile);
            if(null != sndFile)
            {
                FileCacheInfo objSndFileCacheInfo = Proxy.FileCacheManager.GetFile(sndFile.CacheGuid);
                if(null != objSndFileCacheInfo)
                {
                    // The stored file is played from its local cached copy, so it goes through the
                    // same path as a local file.
                    bOperationResult = PlaySound(objSndFileCacheInfo.LocalFilePath);
                }
            }

            return bOperationResult;
        }

        /// <summary>
        /// Plays a sound specified by a sound file
        /// </summary>
        /// <param name="strFilePath">The name of the sound file to be played</param>
        public bool PlaySound(string strFilePath)
        {
            if(m_player == null)
            {
                m_logger.TraceWarning(m_playerInitializationException,
                                      "Unable to play sound, player was not initialized correctly");
                // Callers get the original creation exception, not a NullReferenceException.
                throw m_playerInitializationException;
            }

            return m_player.Play(strFilePath);
        }

        /// <summary>
        /// Stops the playing sound
        /// </summary>
        public void StopSound()
        {
            if(m_player == null)
            {
                m_logger.TraceWarning(m_playerInitializationException, "Unable to stop sound, player was not initialized correctly");
                throw m_playerInitializationException;
            }

            m_player.Stop();
        }

        #endregion

        #region Events Handling

        private void OnLogoff(object sender, EventArgs e)
        {
            // This check keeps StopSound from throwing the stored creation error inside the logoff
            // handler when there is no player.
            if(m_player != null)
            {
                StopSound();
            }
        }

        private void PlayerComplete(object sender, System.EventArgs e)
        {
            // Raised again with this helper as sender, so listeners see the singleton rather than
            // the player.
            Completed?.Invoke(this, new System.EventArgs());
        }
        #endregion
    }
}
