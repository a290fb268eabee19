/*
 * Plays sound through a worker loop fed by a thread-safe queue. Run loads every WAV file into
 * memory and then never returns, so it needs its own thread. Play and Stop only enqueue commands
 * for that loop. PlayDynamic is a separate path that speaks arbitrary text through one shared
 * System.Speech synthesizer and blocks until the speech ends.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Media;

namespace EldeVia.Helper
{
    public class TTSHelper
    {
        enum CommandType
        {
            Play = 0,
            Stop = 1
        }

        // 사운드 파일이 위치한 root path
        private static readonly string rootPath = Path.Combine(System.AppContext.BaseDirectory, "Contents\\TTS\\");
        /// <summary>
        /// Keys are file names without extension; for example, Contents\TTS\hello.wav is stored as
        /// "hello".
        /// </summary>
        private static readonly Dictionary<string, byte[]> sounds = new Dictionary<string, byte[]>();

        private static readonly ConcurrentQueue<System.Tuple<CommandType, string>> msgQueue = new ConcurrentQueue<System.Tuple<CommandType, string>>();

        public static void Run()
        {
            InitSounds();

            var soundPlayer = new SoundPlayer();
            // The loop handles at most one command per second, and PlaySync blocks until the file
            // ends. For example, after a 3-second clip, the next queued command starts about 4
            // seconds after the first one began.
            while (true)
            {
                System.Tuple<CommandType, string> data;

                if (msgQueue.TryDequeue(out data))
                {
                    System.Console.WriteLine($"재생 메세지 확인 - {data.Item1} / {data.Item2}");

                    try
                    {
                        // For a Stop command, this call is its whole effect.
                        soundPlayer.Stop();

                        if (data.Item1 == CommandType.Play)
                        {
                            // A name with no loaded file is skipped silently.
                            if (sounds.ContainsKey(data.Item2))
                            {
                                System.Console.WriteLine($"재생 - {data.Item2} / {sounds[data.Item2].Length}");
                                var stream = new MemoryStream();
                                stream.Write(sounds[data.Item2], 0, sounds[data.Item2].Length);
                                // Write leaves the position at the end, so without this reset the
                                // player would read from the end of the stream.
                                stream.Position = 0;

                                soundPlayer.Stream = stream;
                                soundPlayer.PlaySync();
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        // Errors are logged and the loop continues with the next command.
                        LogHelper.Instance.Error(e);
                    }
                }

                System.Threading.Thread.Sleep(1000);
            }
        }

        public static void InitSounds()
        {
            // Clearing first means a reload reflects the current folder. A missing folder leaves
            // the map empty.
            sounds.Clear();

            if (Directory.Exists(rootPath))
            {

                var filePath = Directory.GetFiles(rootPath, "*.wav");

                foreach (var path in filePath)
                {
                    var soundName = Path.GetFileNameWithoutExtension(path);
                    var data = File.ReadAllBytes(path);

                    // Add throws if two matched files have the same name without extension.
                    sounds.Add(soundName, data);
                }
            }
        }

        public static void Play(string msg)
        {
            msgQueue.Enqueue(new System.Tuple<CommandType, string>(CommandType.Play, msg));
        }

        public static void Stop()
        {
            msgQueue.Enqueue(new System.Tuple<CommandType, string>(CommandType.Stop, ""));
        }

        private static System.Speech.Synthesis.SpeechSynthesizer speechSynthesizer;

        private static System.Speech.Synthesis.Prompt curPromt;

        /// <summary>
        /// The first call creates the synthesizer, sends it to the default audio device at full
        /// volume (the range is 0 to 100), and selects the voice by name.
        /// </summary>
        public static void PlayDynamic(string msg, bool doWait)
        {
            if (speechSynthesizer == null)
            {
                speechSynthesizer = new System.Speech.Synthesis.SpeechSynthesizer();
                speechSynthesizer.SetOutputToDefaultAudioDevice();
                speechSynthesizer.Volume = 100;

                speechSynthesizer.SelectVoice("Microsoft Heami Desktop");
            }

            // The method itself waits for completion below, so a previous prompt can still be
            // running here only if PlayDynamic was called on another thread.
            if (curPromt != null)
            {
                if (doWait)
                {
                    // This loop ends only through the break, polling every 100 ms until the
                    // earlier prompt finishes.
                    while (doWait)
                    {
                        if (curPromt.IsCompleted)
                        {
                            break;
                        }                        


                        System.Threading.Thread.Sleep(100);
                    }
                }
                else
                {
                    // Without waiting, any speech that is playing or queued is cancelled at once.
                    speechSynthesizer.SpeakAsyncCancelAll();
                }
            }

            curPromt = speechSynthesizer.SpeakAsync(msg);

            // When this marker file exists, each message is cut off after about 100 ms.
            if(System.IO.File.Exists(@"C:\kiosk_test_fast.mod"))
            {
                System.Threading.Thread.Sleep(100);
                speechSynthesizer.SpeakAsyncCancelAll();
            }
            
            // Because of this wait, the call returns only after the speech finishes or is
            // cancelled.
            while (!curPromt.IsCompleted)
            {                
                System.Threading.Thread.Sleep(10);
            }
        }
    }
}
