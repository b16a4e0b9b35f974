// Stand-in for the host platform's sound player: plays a wave file with the framework's SoundPlayer on a worker
// thread and raises Complete when it ends.
using System;
using System.IO;
using System.Media;
using System.Threading.Tasks;

namespace Lantedor.Multimedia.Sound
{
    public sealed class AudioPlayer : IDisposable
    {
        private SoundPlayer m_player;

        public event EventHandler Complete;

        /// <summary>Starts playing the file; false when it does not exist.</summary>
        public bool Play(string filePath)
        {
            if (!File.Exists(filePath))
                return false;

            Stop();
            var player = new SoundPlayer(filePath);
            m_player = player;
            Task.Run(() =>
            {
                try
                {
                    player.PlaySync();
                }
                finally
                {
                    Complete?.Invoke(this, EventArgs.Empty);
                }
            });
            return true;
        }

        public void Stop()
        {
            m_player?.Stop();
            m_player = null;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
