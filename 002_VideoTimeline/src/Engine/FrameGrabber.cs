using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace VideoTimeline.Engine
{
    /// <summary>
    /// Reads the frames of a video file. The decoding is handed on to the ffmpeg and ffprobe
    /// programs (on the PATH), one run per request, so an instance holds nothing to release.
    /// </summary>
    public class FrameGrabber
    {
        private readonly string _FilePath;
        private double _MediaLength = -1;

        public FrameGrabber(string filePath)
        {
            _FilePath = filePath;
        }

        /// <summary>
        /// The length of the video in seconds (0 when it cannot be read); probed once.
        /// </summary>
        public double MediaLength
        {
            get
            {
                if (_MediaLength < 0)
                {
                    double length;
                    string text = System.Text.Encoding.ASCII.GetString(Run("ffprobe", "-v error -show_entries format=duration -of default=nw=1:nk=1 \"" + _FilePath + "\""));
                    _MediaLength = double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out length) ? length : 0;
                }
                return _MediaLength;
            }
        }

        /// <summary>
        /// A new 32bpp ARGB bitmap of the frame shown at the given time (the caller disposes it);
        /// a time past the end gives the last frame, null when the file gives no frame.
        /// </summary>
        public Image GetImageAtTime(double seconds)
        {
            // The last frame starts before the end: step back a little to land on it.
            double time = Math.Max(0, Math.Min(seconds, MediaLength - 0.05));
            byte[] data = Run("ffmpeg", "-v error -ss " + time.ToString("0.###", CultureInfo.InvariantCulture)
                + " -i \"" + _FilePath + "\" -frames:v 1 -f image2pipe -c:v bmp -");
            if (data.Length == 0)
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream(data))
            using (Bitmap frame = new Bitmap(stream))
            {
                return new Bitmap(frame);
            }
        }

        private static byte[] Run(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            using (Process process = Process.Start(info))
            using (MemoryStream output = new MemoryStream())
            {
                process.StandardOutput.BaseStream.CopyTo(output);
                process.WaitForExit();
                return output.ToArray();
            }
        }
    }
}
