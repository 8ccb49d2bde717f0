// The scenario file of the decoding-service stand-in: its format is written at the top of
// ServiceObjectClass.cs. This file reads it (and its PGM pictures) into the model below.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace DecoderServiceLib
{
	/// <summary>An 8-bit grey picture read from a PGM file (P5 binary or P2 text).</summary>
	internal sealed class Picture
	{
		public int Width, Height;
		public byte[] Pixels;

		public byte At(int x, int y)
		{
			return (x < 0 || y < 0 || x >= Width || y >= Height) ? (byte)0 : Pixels[y * Width + x];
		}

		public static Picture Load(string path)
		{
			byte[] data = File.ReadAllBytes(path);
			int pos = 0;
			string magic = Token(data, ref pos);
			if (magic != "P5" && magic != "P2")
				throw new FormatException(path + " is not a PGM file (P5 or P2)");
			Picture p = new Picture();
			p.Width = int.Parse(Token(data, ref pos));
			p.Height = int.Parse(Token(data, ref pos));
			int max = int.Parse(Token(data, ref pos));
			int n = p.Width * p.Height;
			p.Pixels = new byte[n];
			if (magic == "P5")
			{
				pos++;	// the one blank after the maximum value
				int bytes = max > 255 ? 2 : 1;
				if (data.Length < pos + n * bytes)
					throw new FormatException(path + ": the picture data is short");
				for (int i = 0; i < n; i++)
				{
					int v = bytes == 1 ? data[pos + i] : (data[pos + 2 * i] << 8) | data[pos + 2 * i + 1];
					p.Pixels[i] = (byte)(v * 255 / max);
				}
			}
			else
				for (int i = 0; i < n; i++)
					p.Pixels[i] = (byte)(int.Parse(Token(data, ref pos)) * 255 / max);
			return p;
		}

		private static string Token(byte[] data, ref int pos)
		{
			while (pos < data.Length)
			{
				if (data[pos] == '#')
					while (pos < data.Length && data[pos] != '\n') pos++;
				else if (char.IsWhiteSpace((char)data[pos]))
					pos++;
				else
					break;
			}
			int start = pos;
			while (pos < data.Length && !char.IsWhiteSpace((char)data[pos])) pos++;
			if (start == pos)
				throw new FormatException("the PGM file ends early");
			return System.Text.Encoding.ASCII.GetString(data, start, pos - start);
		}
	}

	internal sealed class Slave
	{
		public string Name, Address, Serial;
		public Picture Conveyor, Symbol, ImageBuffer;
		public int TriggerMin, TriggerMax, ScanRising, ScanFalling, EdgeRising, EdgeFalling;
		/// <summary>camera, decoder, illuminator LED; decoding load, total load; their overloads.</summary>
		public int[] Status = { 0, 0, 0, 0, 0, 0, 0 };
	}

	internal sealed class Code
	{
		public int Symbology, Mask, X, Y, Height = 10;
		public string Text = "", Aim = "";
		public Picture Symbol;
	}

	internal sealed class Package
	{
		public int Height, Orientation, OutStatus, XLeft, XRight;
		public long YStart, YStop;
		public string Volume = "", Delay = "";
		public List<Code> Codes = new List<Code>();
	}

	internal sealed class Counter
	{
		public string Name, Source, RefName;
		public int Ref = -1;
	}

	internal sealed class Gauge
	{
		public string Name, Source;
		public float Min, Max, LowAlarm, HighAlarm, LowWarning, HighWarning, Reset;
	}

	internal sealed class TimedLine
	{
		public double At;
		public string Line;
		public int LineNo;
	}

	internal sealed class Scenario
	{
		public string Folder;
		public List<string> Version = new List<string>();
		public int Master = 1, Vcs;
		public List<Slave> Slaves = new List<Slave>();
		public List<string[]> Scanners = new List<string[]>();
		public string ControllerName = "", ControllerAddress = "";
		public int Speed = 2000, ScanRate = 500;
		public double Interval = 1, StartTime = 1, StopTime = 1, AcquireTime = 1, RestartTime = 2;
		public List<Package> Packages = new List<Package>();
		public List<string> Messages = new List<string>();
		public List<Counter> Counters = new List<Counter>();
		public List<Gauge> Gauges = new List<Gauge>();
		public string StatisticsStatus = "Enabled";
		public double ShortInterval = 60, LongInterval = 600;
		public string BackupPath, KeyFolder, ConfigFile, StatisticsLog;
		public string LogFile = "DecoderService.log";
		public Dictionary<int, int> BackupErrors = new Dictionary<int, int>();
		public int UnconfirmedReplacement;
		public List<TimedLine> Timeline = new List<TimedLine>();

		public static Scenario Load(string path)
		{
			Scenario s = new Scenario();
			s.Folder = Path.GetDirectoryName(Path.GetFullPath(path));
			s.BackupPath = Path.GetFullPath("Backup");
			string[] lines = File.ReadAllLines(path);
			for (int i = 0; i < lines.Length; i++)
				s.Apply(lines[i], i + 1, false);
			foreach (Counter c in s.Counters)
				if (c.RefName != null)
				{
					c.Ref = s.Counters.FindIndex(r => r.Name == c.RefName);
					if (c.Ref < 0)
						throw new FormatException("counter " + c.Name + ": no counter named " + c.RefName);
				}
			s.Timeline.Sort((a, b) => a.At.CompareTo(b.At));
			return s;
		}

		/// <summary>
		/// Reads one line. At load time every kind of line is taken; later (from an "at" line)
		/// only status, message, speed, replace-camera and restart, whose effect is returned for
		/// the service to act on: the slave whose camera was replaced, -2 for a restart, else -1.
		/// </summary>
		public int Apply(string line, int lineNo, bool later)
		{
			int hash = line.IndexOf('#');
			if (hash >= 0)
				line = line.Substring(0, hash);
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				return -1;
			try
			{
				string key = w[0].ToLowerInvariant();
				if (later && key != "status" && key != "message" && key != "speed" && key != "replace-camera" && key != "restart")
					throw new FormatException("\"" + key + "\" can't follow \"at\"");
				switch (key)
				{
					case "version": Version.Add(Rest(line, 1)); break;
					case "master": Master = Int(w, 1); break;
					case "vcs": Vcs = Int(w, 1); break;
					case "slave":
						Slaves.Add(new Slave { Name = w[1], Address = w[2], Serial = w.Length > 3 ? w[3] : "" });
						break;
					case "scanner": Scanners.Add(new[] { w[1], w[2] }); break;
					case "controller": ControllerName = w[1]; ControllerAddress = w[2]; break;
					case "conveyor":
					{
						Slave sl = SlaveAt(w, 1);
						sl.Conveyor = Picture.Load(FilePath(w[2]));
						for (int k = 3; k < w.Length; k += 3)
						{
							int a = Int(w, k + 1), b = Int(w, k + 2);
							switch (w[k])
							{
								case "trigger": sl.TriggerMin = a; sl.TriggerMax = b; break;
								case "scan": sl.ScanRising = a; sl.ScanFalling = b; break;
								case "edges": sl.EdgeRising = a; sl.EdgeFalling = b; break;
								default: throw new FormatException("unknown conveyor option " + w[k]);
							}
						}
						break;
					}
					case "symbol": SlaveAt(w, 1).Symbol = Picture.Load(FilePath(w[2])); break;
					case "image-buffer": SlaveAt(w, 1).ImageBuffer = Picture.Load(FilePath(w[2])); break;
					case "speed":
						Speed = Int(w, 1);
						if (w.Length > 3 && w[2] == "scanrate")
							ScanRate = Int(w, 3);
						break;
					case "timing":
						Interval = Num(w, 1);
						for (int k = 2; k + 1 < w.Length; k += 2)
							switch (w[k])
							{
								case "start": StartTime = Num(w, k + 1); break;
								case "stop": StopTime = Num(w, k + 1); break;
								case "acquire": AcquireTime = Num(w, k + 1); break;
								case "restart": RestartTime = Num(w, k + 1); break;
								default: throw new FormatException("unknown timing option " + w[k]);
							}
						break;
					case "package": Packages.Add(ReadPackage(w)); break;
					case "code":
						if (Packages.Count == 0)
							throw new FormatException("a code line must follow a package line");
						Packages[Packages.Count - 1].Codes.Add(ReadCode(line, w));
						break;
					case "status":
					{
						Slave sl = SlaveAt(w, 1);
						for (int k = 0; k < 7; k++)
							sl.Status[k] = Int(w, k + 2);
						break;
					}
					case "message": Messages.Add(Rest(line, 1)); break;
					case "counter":
						Counters.Add(new Counter { Name = w[1], Source = w[2], RefName = w.Length > 4 && w[3] == "ref" ? w[4] : null });
						break;
					case "gauge":
						Gauges.Add(new Gauge
						{
							Name = w[1], Source = w[2], Min = (float)Num(w, 3), Max = (float)Num(w, 4),
							LowAlarm = (float)Num(w, 5), HighAlarm = (float)Num(w, 6),
							LowWarning = (float)Num(w, 7), HighWarning = (float)Num(w, 8), Reset = (float)Num(w, 9)
						});
						break;
					case "statistics":
						StatisticsStatus = w[1];
						for (int k = 2; k + 1 < w.Length; k += 2)
							if (w[k] == "short") ShortInterval = Num(w, k + 1);
							else if (w[k] == "long") LongInterval = Num(w, k + 1);
							else throw new FormatException("unknown statistics option " + w[k]);
						break;
					case "statistics-log": StatisticsLog = Path.GetFullPath(w[1]); break;
					case "backup-path": BackupPath = Path.GetFullPath(w[1]); break;
					case "key-folder": KeyFolder = Path.GetFullPath(w[1]); break;
					case "config-file": ConfigFile = FilePath(w[1]); break;
					case "backup-error": BackupErrors[Int(w, 1)] = Int(w, 2); break;
					case "unconfirmed-replacement": UnconfirmedReplacement = Int(w, 1); break;
					case "log": LogFile = Path.GetFullPath(w[1]); break;
					case "at":
						Timeline.Add(new TimedLine { At = Num(w, 1), Line = Rest(line, 2), LineNo = lineNo });
						break;
					case "replace-camera":
						if (!later)
							throw new FormatException("replace-camera is only for \"at\" lines");
						SlaveAt(w, 1).Serial = w[2];
						return Int(w, 1);
					case "restart":
						if (!later)
							throw new FormatException("restart is only for \"at\" lines");
						return -2;
					default: throw new FormatException("unknown line \"" + w[0] + "\"");
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is IOException || e is OverflowException)
			{
				throw new FormatException(string.Format("scenario line {0}: {1}", lineNo,
					e is IndexOutOfRangeException ? "a value is missing" : e.Message), e);
			}
			return -1;
		}

		private Package ReadPackage(string[] w)
		{
			Package p = new Package { Height = Int(w, 1) };
			for (int k = 2; k < w.Length; k += 2)
				switch (w[k])
				{
					case "volume": p.Volume = w[k + 1]; break;
					case "delay": p.Delay = w[k + 1]; break;
					case "out": p.OutStatus = Int(w, k + 1); break;
					case "orientation": p.Orientation = Int(w, k + 1); break;
					case "x": p.XLeft = Int(w, k + 1); p.XRight = Int(w, k + 2); k++; break;
					case "y": p.YStart = Int(w, k + 1); p.YStop = Int(w, k + 2); k++; break;
					default: throw new FormatException("unknown package option " + w[k]);
				}
			return p;
		}

		private Code ReadCode(string line, string[] w)
		{
			Code c = new Code();
			c.Symbology = w[1].Length == 1 && !char.IsDigit(w[1][0]) ? w[1][0] : Int(w, 1);
			if (w[2] != "-")
				foreach (string bit in w[2].Split(','))
					c.Mask |= 1 << int.Parse(bit);
			int k = 3;
			for (; k < w.Length; k++)
			{
				if (w[k] == "at") { c.X = Int(w, k + 1); c.Y = Int(w, k + 2); k += 2; }
				else if (w[k] == "aim") c.Aim = w[++k];
				else if (w[k] == "height") c.Height = Int(w, ++k);
				else if (w[k] == "symbol") c.Symbol = Picture.Load(FilePath(w[++k]));
				else break;
			}
			c.Text = Rest(line, k);
			return c;
		}

		private Slave SlaveAt(string[] w, int k)
		{
			int i = Int(w, k);
			if (i < 0 || i >= Slaves.Count)
				throw new FormatException("no slave " + i + " (slave lines come first)");
			return Slaves[i];
		}

		private string FilePath(string name)
		{
			return Path.Combine(Folder, name);
		}

		private static int Int(string[] w, int k)
		{
			return int.Parse(w[k], CultureInfo.InvariantCulture);
		}

		private static double Num(string[] w, int k)
		{
			return double.Parse(w[k], CultureInfo.InvariantCulture);
		}

		/// <summary>The text of the line from its word number k on.</summary>
		private static string Rest(string line, int k)
		{
			int pos = 0;
			for (int i = 0; i < k; i++)
			{
				while (pos < line.Length && char.IsWhiteSpace(line[pos])) pos++;
				while (pos < line.Length && !char.IsWhiteSpace(line[pos])) pos++;
			}
			return line.Substring(pos).Trim();
		}
	}
}
