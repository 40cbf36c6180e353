// A stand-in for the game, a renderer that is not rebuilt: it "renders" frames for about two seconds with work that grows with the preset's settings and writes each measured frame time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace game
{
	static class game
	{
		/// <summary>
		/// Takes "-name value" pairs: -scene, -width, -height, -quality, -ssaa, -texture_filtering,
		/// -motion_blur, -tesselation, -physx, -vsync, -dx_api and -output, the file that gets one
		/// frame time per line in whole microseconds.
		/// </summary>
		static void Main(string[] args)
		{
			Dictionary<string, string> options = new Dictionary<string, string>();
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				options[args[i].TrimStart('-')] = args[i + 1];
			}
			long pixels = long.Parse(options["width"]) * long.Parse(options["height"]);
			long work = pixels * (1 + long.Parse(options["quality"])) * (1 + long.Parse(options["ssaa"]));
			bool vsync = options["vsync"] != "0";
			long tick = Stopwatch.Frequency / 60;
			List<string> frame_times = new List<string>();
			Stopwatch clock = Stopwatch.StartNew();
			double shade = 0.0;
			while (clock.ElapsedMilliseconds < 2000)
			{
				long frame_start = clock.ElapsedTicks;
				for (long pixel = 0; pixel < work; pixel++)
				{
					shade += Math.Sqrt(pixel);
				}
				if (vsync)
				{
					long next_tick = (clock.ElapsedTicks / tick + 1) * tick;
					while (clock.ElapsedTicks < next_tick)
					{
						Thread.Sleep(0);
					}
				}
				frame_times.Add(((clock.ElapsedTicks - frame_start) * 1000000 / Stopwatch.Frequency).ToString());
			}
			File.WriteAllLines(options["output"], frame_times);
			Console.WriteLine(frame_times.Count + " frames, shade " + shade);
		}
	}
}
