// Stand-in for the Unity engine's audio: clips made from samples and sources that play them on the
// engine's clock. Nothing is heard; the spectrum is computed with the FftSharp package.
using System;
using FftSharp;

namespace UnityEngine
{
    public enum FFTWindow
    {
        Rectangular,
        Triangle,
        Hamming,
        Hanning,
        Blackman
    }

    public sealed class AudioClip : Object
    {
        private float[] data;

        public int samples { get; private set; }

        public int channels { get; private set; }

        public int frequency { get; private set; }

        /// <summary>
        /// Seconds: samples per channel over the sample rate.
        /// </summary>
        public float length => samples / (float)frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                samples = lengthSamples,
                channels = channels,
                frequency = frequency,
                data = new float[lengthSamples * channels]
            };
        }

        /// <summary>
        /// Copies interleaved samples in from the given sample frame; what overruns the clip is dropped.
        /// </summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            Array.Copy(data, 0, this.data, start, Math.Min(data.Length, this.data.Length - start));
            return true;
        }

        /// <summary>
        /// One channel's sample at a sample frame; zero outside the clip.
        /// </summary>
        internal float Sample(int frame, int channel)
        {
            return frame >= 0 && frame < samples ? data[frame * channels + channel] : 0f;
        }
    }

    /// <summary>
    /// A playing source moves on by each frame's time and stops at the clip's end, back at 0.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        private double position;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// The playing position in seconds; a set is kept inside the clip.
        /// </summary>
        public float time
        {
            get { return (float)position; }
            set { position = clip == null ? 0 : Math.Clamp(value, 0, clip.length); }
        }

        /// <summary>
        /// Plays from the position; without a clip there is nothing to play.
        /// </summary>
        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
            position = 0;
        }

        /// <summary>
        /// The magnitudes of the first samples.Length bins of the FFT of the twice as many samples
        /// of the channel that end at the playing position.
        /// </summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            int size = samples.Length * 2;
            double[] signal = new double[size];
            if (clip != null)
            {
                int end = (int)(position * clip.frequency);
                for (int i = 0; i < size; i++)
                {
                    signal[i] = clip.Sample(end - size + i, channel);
                }
            }
            IWindow shape = window switch
            {
                FFTWindow.Rectangular => new FftSharp.Windows.Rectangular(),
                FFTWindow.Triangle => new FftSharp.Windows.Bartlett(),
                FFTWindow.Hamming => new FftSharp.Windows.Hamming(),
                FFTWindow.Hanning => new FftSharp.Windows.Hanning(),
                _ => new FftSharp.Windows.Blackman()
            };
            double[] magnitudes = FFT.Magnitude(FFT.Forward(shape.Apply(signal)));
            for (int i = 0; i < samples.Length; i++)
            {
                samples[i] = (float)magnitudes[i];
            }
        }

        internal void Advance(float seconds)
        {
            if (!isPlaying)
            {
                return;
            }
            position += seconds;
            if (position >= clip.length)
            {
                Stop();
            }
        }

        internal override void OnActivated()
        {
            if (playOnAwake && enabled)
            {
                Play();
            }
        }

        internal override void OnDeactivated()
        {
            Stop();
        }
    }
}
