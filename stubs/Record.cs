// Stand-in for Record, the microphone recorder VoiceAssist drives (16-bit mono samples at 10 kHz, captured
// through DirectSound in the full program). There is no audio device here: it records nothing, and
// GetResult gives the samples taken between Begin and End, which are none.
namespace ExcelPlus
{
    public class Record
    {
        private bool recording;
        private bool collecting;
        private short[] result = new short[0];

        /// <summary>Opens the capture device.</summary>
        public void StartRecording()
        {
            recording = true;
        }

        /// <summary>Closes the capture device.</summary>
        public void StopRecording()
        {
            recording = false;
            collecting = false;
        }

        /// <summary>Starts collecting a new utterance.</summary>
        public void Begin()
        {
            collecting = recording;
            result = new short[0];
        }

        /// <summary>Ends the utterance begun by Begin.</summary>
        public void End()
        {
            collecting = false;
        }

        /// <summary>The samples collected between Begin and End.</summary>
        public short[] GetResult
        {
            get { return result; }
        }
    }
}
