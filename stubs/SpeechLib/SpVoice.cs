// Stand-in for the Windows speech COM service (SAPI SpVoice): writes what it would say to the log "SpeechLib".
using log4net;

namespace SpeechLib
{
    public enum SpeechVoiceSpeakFlags
    {
        SVSFDefault = 0
    }

    public class SpVoice
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SpVoice).Assembly, "SpeechLib");

        /// <summary>
        /// 播音：这里只记入日志
        /// </summary>
        public void Speak(string text, SpeechVoiceSpeakFlags flags)
        {
            Log.Info("播音：" + text);
        }
    }
}
