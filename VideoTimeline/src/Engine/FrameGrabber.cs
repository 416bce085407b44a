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
        private double _LastFrameStart = -1;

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
        /// The start of the video's last frame in seconds, the latest time of its packets; probed
        /// once.
        /// </summary>
        private double LastFrameStart
        {
            get
            {
                if (_LastFrameStart < 0)
                {
                    _LastFrameStart = 0;
                    string text = System.Text.Encoding.ASCII.GetString(Run("ffprobe", "-v error -select_streams v:0 -show_entries packet=pts_time -of csv=p=0 \"" + _FilePath + "\""));
                    foreach (string line in text.Split('\n'))
                    {
                        double start;
                        if (double.TryParse(line.Split(',')[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out start))
                            _LastFrameStart = Math.Max(_LastFrameStart, start);
                    }
                }
                return _LastFrameStart;
            }
        }

        /// <summary>
        /// A new 32bpp ARGB bitmap of the frame shown at the given time (the caller disposes it);
        /// a time past the last frame's start gives the last frame, null when the file gives no
        /// frame.
        /// </summary>
        public Image GetImageAtTime(double seconds)
        {
            byte[] data = Grab(Math.Max(0, Math.Min(seconds, MediaLength)));
            // ffmpeg gives no frame from a time past the last frame's start: that frame is taken.
            if (data.Length == 0)
            {
                data = Grab(LastFrameStart);
            }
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

        private byte[] Grab(double time)
        {
            return Run("ffmpeg", "-v error -ss " + time.ToString("0.######", CultureInfo.InvariantCulture)
                + " -i \"" + _FilePath + "\" -frames:v 1 -f image2pipe -c:v bmp -");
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
