// Stand-in for the DirectShow filter graph (Windows only) that VideoPlayer's DSP mode drives.
// It draws no picture and plays no sound: it opens an MP4/MOV stream, reads its length from the
// mvhd box and runs a clock at the set rate.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace DirectShow {
    public class FilterGraph : IDisposable {
        private readonly Stream stream;
        private readonly Stopwatch clock = new Stopwatch();
        /// <summary>position (s) when the clock was last reset</summary>
        private double start;
        private double rate = 1;

        public FilterGraph(Stream stream) {
            this.stream = stream;
            try {
                Duration = ReadDuration(new BinaryReader(stream), stream.Length);
            } catch {
                stream.Dispose();
                throw;
            }
        }

        public double Duration { get; }
        public int Volume { get; set; }

        public double CurrentPosition {
            get { return Math.Min(Duration, start + clock.Elapsed.TotalSeconds * rate); }
            set {
                start = Math.Max(0, Math.Min(Duration, value));
                if (clock.IsRunning) clock.Restart();
                else clock.Reset();
            }
        }

        public double Rate {
            get { return rate; }
            set { var position = CurrentPosition; rate = value; CurrentPosition = position; }
        }

        public void Run() => clock.Start();

        public void Pause() {
            var position = CurrentPosition;
            clock.Stop();
            CurrentPosition = position;
        }

        public void Stop() {
            clock.Stop();
            CurrentPosition = 0;
        }

        public void Dispose() => stream.Dispose();

        /// <summary>walks the boxes up to end, into moov, and reads mvhd's duration / timescale</summary>
        private static double ReadDuration(BinaryReader reader, long end) {
            var s = reader.BaseStream;
            while (s.Position + 8 <= end) {
                var boxStart = s.Position;
                var size = (long)ReadBigEndian(reader, 4);
                var type = Encoding.ASCII.GetString(reader.ReadBytes(4));
                if (size == 1) size = (long)ReadBigEndian(reader, 8);
                else if (size == 0) size = end - boxStart;
                if (type == "moov") return ReadDuration(reader, boxStart + size);
                if (type == "mvhd") {
                    var version = reader.ReadByte();
                    reader.ReadBytes(version == 1 ? 19 : 11);
                    var timescale = ReadBigEndian(reader, 4);
                    return (double)ReadBigEndian(reader, version == 1 ? 8 : 4) / timescale;
                }
                if (size < 8) break;
                s.Position = boxStart + size;
            }
            throw new InvalidDataException("no mvhd box");
        }

        private static ulong ReadBigEndian(BinaryReader reader, int count) {
            ulong value = 0;
            foreach (var b in reader.ReadBytes(count)) value = value << 8 | b;
            return value;
        }
    }
}
