// Stand-in for Unity's assets (UnityEngine): Resources loading from the Resources/ folder, Sprite, AnimationClip, AudioClip (wav), AudioSource.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine {
    public sealed class Sprite : Object { }
    public sealed class AnimationClip : Object { }

    // An animation of `length` seconds whose one animation event, at its end, calls `eventFunction` on the object's behaviours.
    public class Animation : MonoBehaviour {
        public float length;
        public string eventFunction;
        System.Collections.IEnumerator Start() {
            yield return new WaitForSeconds(length);
            foreach (var b in gameObject.comps.OfType<MonoBehaviour>().ToList()) b.GetType().GetMethod(eventFunction)?.Invoke(b, null);
        }
    }

    public static class Resources {
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        // a folder path gives every *.wav / *.png under it, a file path that file (path without extension)
        static IEnumerable<Object> Assets(string path, bool folder) {
            var p = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var files = folder && Directory.Exists(p)
                ? Directory.GetFiles(p, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                : new[] { p + ".wav", p + ".png" }.Where(File.Exists);
            return files.Where(f => f.EndsWith(".wav") || f.EndsWith(".png")).Select(f => {
                if (!cache.TryGetValue(f, out var o)) {
                    var n = Path.GetFileNameWithoutExtension(f);
                    // A .png becomes a Sprite holding only its name; the image is never read,
                    // unlike Unity, where a Sprite carries its texture.
                    cache[f] = o = f.EndsWith(".wav") ? AudioClip.Wav(n, f) : new Sprite { name = n };
                }
                return o;
            });
        }

        public static T Load<T>(string path) where T : Object { return Assets(path, false).OfType<T>().FirstOrDefault(); }
        public static T[] LoadAll<T>(string path) where T : Object { return Assets(path, true).OfType<T>().ToArray(); }
        public static Object[] LoadAll(string path) { return LoadAll<Object>(path); }
    }

    public sealed class AudioClip : Object {
        float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool GetData(float[] data, int offsetSamples) {
            int o = offsetSamples * channels;
            Array.Copy(this.data, o, data, 0, Math.Max(0, Math.Min(data.Length, this.data.Length - o)));
            return true;
        }

        public bool SetData(float[] data, int offsetSamples) {
            int o = offsetSamples * channels;
            Array.Copy(data, 0, this.data, o, Math.Max(0, Math.Min(data.Length, this.data.Length - o)));
            return true;
        }

        // RIFF wave, PCM 16 bit
        internal static AudioClip Wav(string name, string file) {
            var b = File.ReadAllBytes(file);
            int ch = 1, hz = 44100, p = 12;
            var d = new float[0];
            while (p + 8 <= b.Length) {
                var id = Encoding.ASCII.GetString(b, p, 4);
                int n = Math.Min(BitConverter.ToInt32(b, p + 4), b.Length - p - 8);
                p += 8;
                if (id == "fmt ") {
                    ch = BitConverter.ToInt16(b, p + 2);
                    hz = BitConverter.ToInt32(b, p + 4);
                } else if (id == "data") {
                    d = new float[n / 2];
                    for (int i = 0; i < d.Length; i++) d[i] = BitConverter.ToInt16(b, p + 2 * i) / 32768f;
                }
                p += n + (n & 1);
            }
            var c = Create(name, d.Length / ch, ch, hz, false);
            c.data = d;
            return c;
        }
    }

    public sealed class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        public bool mute, loop, playOnAwake = true;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// No sound plays: the clip's name is printed unless muted, volume and loop are ignored,
        /// playOnAwake is never acted on, and isPlaying stays true until Stop, whereas in Unity it
        /// turns false when a non-looping clip ends.
        /// </summary>
        public void Play() {
            isPlaying = clip != null;
            Say(clip);
        }

        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { Say(clip); }

        void Say(AudioClip c) {
            if (!mute && c != null) Console.WriteLine("♪ " + c.name);
        }
    }
}
