// Stand-in for System.Speech.Recognition (System.Speech.dll, the Windows speech recognizer; Mono has no
// System.Speech). Only the members the program uses (VoiceAssist.cs, MyGrid.cs) and EmulateRecognize, the
// real engine's way to give it text in place of audio. There is no speech engine here: the engine keeps
// its grammars, and EmulateRecognize matches text against the phrases of the enabled ones. In place of the
// microphone, while recognition runs each line typed on the program's standard input is one utterance.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace System.Speech.Recognition
{
    public enum RecognizeMode
    {
        Single,
        Multiple
    }

    public enum AudioSignalProblem
    {
        None
    }

    public class Choices
    {
        internal readonly List<string> Phrases = new List<string>();

        public Choices(params string[] phrases)
        {
            if (phrases == null)
                throw new ArgumentNullException("phrases");
            Phrases.AddRange(phrases);
        }
    }

    public class GrammarBuilder
    {
        internal readonly List<string> Phrases;

        public GrammarBuilder(Choices alternateChoices)
        {
            if (alternateChoices == null)
                throw new ArgumentNullException("alternateChoices");
            Phrases = new List<string>(alternateChoices.Phrases);
        }
    }

    public class Grammar
    {
        internal readonly List<string> Phrases;
        internal SpeechRecognitionEngine Engine;
        private float weight = 1f;

        public Grammar(GrammarBuilder builder)
        {
            if (builder == null)
                throw new ArgumentNullException("builder");
            Phrases = new List<string>(builder.Phrases);
            Name = "";
            Enabled = true;
        }

        public string Name { get; set; }

        public bool Enabled { get; set; }

        public float Weight
        {
            get { return weight; }
            set
            {
                // The weight is range-checked but never read when matching, unlike the real
                // engine, where a grammar's weight affects which phrase wins.
                if (value < 0f || value > 1f)
                    throw new ArgumentOutOfRangeException("value");
                weight = value;
            }
        }
    }

    public class RecognizedPhrase
    {
        internal RecognizedPhrase(string text, float confidence)
        {
            Text = text;
            Confidence = confidence;
        }

        public string Text { get; private set; }

        public float Confidence { get; private set; }
    }

    public sealed class RecognitionResult : RecognizedPhrase
    {
        internal RecognitionResult(string text, float confidence, IList<RecognizedPhrase> alternates)
            : base(text, confidence)
        {
            Alternates = new ReadOnlyCollection<RecognizedPhrase>(alternates);
        }

        public ReadOnlyCollection<RecognizedPhrase> Alternates { get; private set; }
    }

    public class RecognitionEventArgs : EventArgs
    {
        internal RecognitionEventArgs(RecognitionResult result)
        {
            Result = result;
        }

        public RecognitionResult Result { get; private set; }
    }

    public class SpeechHypothesizedEventArgs : RecognitionEventArgs
    {
        internal SpeechHypothesizedEventArgs(RecognitionResult result) : base(result) { }
    }

    public class SpeechRecognizedEventArgs : RecognitionEventArgs
    {
        internal SpeechRecognizedEventArgs(RecognitionResult result) : base(result) { }
    }

    public class SpeechRecognitionRejectedEventArgs : RecognitionEventArgs
    {
        internal SpeechRecognitionRejectedEventArgs(RecognitionResult result) : base(result) { }
    }

    public class SpeechDetectedEventArgs : EventArgs
    {
        internal SpeechDetectedEventArgs() { }
    }

    public class AudioSignalProblemOccurredEventArgs : EventArgs
    {
        internal AudioSignalProblemOccurredEventArgs(AudioSignalProblem problem)
        {
            AudioSignalProblem = problem;
        }

        public AudioSignalProblem AudioSignalProblem { get; private set; }
    }

    public class SpeechRecognitionEngine : IDisposable
    {
        private readonly List<Grammar> grammars = new List<Grammar>();
        // The events are raised on the thread and context that created the engine.
        private readonly SynchronizationContext context;
        private readonly int threadId;
        private int maxAlternates = 10;
        private bool hasInput;
        private bool listening;
        private bool disposed;
        // The engine that hears standard input, and the one thread that reads it (never started in a host
        // that does not itself use this assembly, such as a test runner).
        private static SpeechRecognitionEngine listener;
        private static Thread reader;

        public SpeechRecognitionEngine(CultureInfo culture)
        {
            if (culture == null)
                throw new ArgumentNullException("culture");
            context = SynchronizationContext.Current;
            threadId = Thread.CurrentThread.ManagedThreadId;
        }

        public event EventHandler<SpeechHypothesizedEventArgs> SpeechHypothesized;
        public event EventHandler<SpeechDetectedEventArgs> SpeechDetected;
        public event EventHandler<SpeechRecognitionRejectedEventArgs> SpeechRecognitionRejected;
        public event EventHandler<SpeechRecognizedEventArgs> SpeechRecognized;

        /// <summary>Loaded grammars in load order.</summary>
        public ReadOnlyCollection<Grammar> Grammars
        {
            get
            {
                CheckDisposed();
                return new ReadOnlyCollection<Grammar>(new List<Grammar>(grammars));
            }
        }

        public int MaxAlternates
        {
            get { CheckDisposed(); return maxAlternates; }
            set
            {
                CheckDisposed();
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                maxAlternates = value;
            }
        }

        public void LoadGrammar(Grammar grammar)
        {
            CheckDisposed();
            if (grammar == null)
                throw new ArgumentNullException("grammar");
            if (grammar.Engine != null)
                throw new InvalidOperationException("The grammar is already loaded.");
            grammar.Engine = this;
            grammars.Add(grammar);
        }

        public void UnloadGrammar(Grammar grammar)
        {
            CheckDisposed();
            if (grammar == null)
                throw new ArgumentNullException("grammar");
            if (grammar.Engine != this)
                throw new InvalidOperationException("The grammar is not loaded in this recognizer.");
            grammars.Remove(grammar);
            grammar.Engine = null;
        }

        /// <summary>
        /// This stub only checks disposal, unlike the real engine, which pauses and raises
        /// RecognizerUpdateReached.
        /// </summary>
        public void RequestRecognizerUpdate()
        {
            CheckDisposed();
        }

        /// <summary>
        /// No device is opened here; the flag only lets RecognizeAsync start.
        /// </summary>
        public void SetInputToDefaultAudioDevice()
        {
            CheckDisposed();
            hasInput = true;
        }

        public void RecognizeAsync(RecognizeMode mode)
        {
            CheckDisposed();
            if (!hasInput)
                throw new InvalidOperationException("The recognizer has no input.");
            if (listening)
                throw new InvalidOperationException("The recognizer is already recognizing.");
            listening = true;
            listener = this;
            Assembly program = Assembly.GetEntryAssembly();
            if (reader != null || program == null
                || !Array.Exists(program.GetReferencedAssemblies(), a => a.Name == typeof(Grammar).Assembly.GetName().Name))
                return;
            reader = new Thread(ReadInput);
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>
        /// Reads standard input until it ends; each non-empty line, while the engine listens, is recognised
        /// as EmulateRecognize does, on the engine's thread.
        /// </summary>
        private static void ReadInput()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                SpeechRecognitionEngine engine = listener;
                string text = line;
                if (engine != null && engine.context != null && text.Trim().Length > 0)
                    engine.context.Post(delegate { if (engine.listening) engine.EmulateRecognize(text); }, null);
            }
        }

        /// <summary>
        /// This stub only stops listening, unlike the real engine, which also raises
        /// RecognizeCompleted when it stops.
        /// </summary>
        public void RecognizeAsyncCancel()
        {
            CheckDisposed();
            listening = false;
        }

        /// <summary>
        /// Takes text in place of audio: raises SpeechDetected, then, when a phrase of an enabled grammar
        /// equals the text, SpeechHypothesized and SpeechRecognized with that phrase as the only
        /// alternate; otherwise SpeechRecognitionRejected with no alternates. Returns null when rejected.
        /// </summary>
        public RecognitionResult EmulateRecognize(string inputText)
        {
            CheckDisposed();
            if (inputText == null)
                throw new ArgumentNullException("inputText");
            if (inputText.Trim().Length == 0)
                throw new ArgumentException("The text is empty.", "inputText");
            if (grammars.Count == 0)
                throw new InvalidOperationException("No grammar is loaded.");
            string text = inputText.Trim();
            List<RecognizedPhrase> alternates = new List<RecognizedPhrase>();
            foreach (Grammar g in grammars)
            {
                // Only the first enabled grammar with a match adds an alternate, so a result has
                // at most one whatever MaxAlternates allows, unlike the real engine, which can
                // give up to MaxAlternates.
                if (g.Enabled && alternates.Count == 0 && maxAlternates > 0)
                {
                    string phrase = g.Phrases.Find(p => string.Compare(p, text, StringComparison.CurrentCultureIgnoreCase) == 0);
                    if (phrase != null)
                        alternates.Add(new RecognizedPhrase(phrase, 0.9f));
                }
            }
            RecognitionResult result = alternates.Count > 0
                ? new RecognitionResult(alternates[0].Text, alternates[0].Confidence, alternates)
                : new RecognitionResult("", 0f, alternates);
            Raise(delegate
            {
                EventHandler<SpeechDetectedEventArgs> detected = SpeechDetected;
                if (detected != null)
                    detected(this, new SpeechDetectedEventArgs());
                if (alternates.Count > 0)
                {
                    EventHandler<SpeechHypothesizedEventArgs> hypothesized = SpeechHypothesized;
                    if (hypothesized != null)
                        hypothesized(this, new SpeechHypothesizedEventArgs(result));
                    EventHandler<SpeechRecognizedEventArgs> recognized = SpeechRecognized;
                    if (recognized != null)
                        recognized(this, new SpeechRecognizedEventArgs(result));
                }
                else
                {
                    EventHandler<SpeechRecognitionRejectedEventArgs> rejected = SpeechRecognitionRejected;
                    if (rejected != null)
                        rejected(this, new SpeechRecognitionRejectedEventArgs(result));
                }
            });
            return alternates.Count > 0 ? result : null;
        }

        public void Dispose()
        {
            if (disposed)
                return;
            listening = false;
            grammars.Clear();
            disposed = true;
        }

        private void Raise(SendOrPostCallback raise)
        {
            if (context == null || Thread.CurrentThread.ManagedThreadId == threadId)
                raise(null);
            else
                context.Send(raise, null);
        }

        private void CheckDisposed()
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().Name);
        }
    }
}
