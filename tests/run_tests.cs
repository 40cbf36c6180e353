/*
 * Runs benchmarks end to end through benchmark_window's private run_benchmark_list and checks the
 * HTML report, SVG graphs and CSV files it writes. It also calls create_html_run_report directly
 * on runs built with native_vector to check its FPS figures. Reports appear in a folder under
 * benchmarks beside the test assembly; run moves that folder into the launcher's temporary folder
 * so disposing the launcher removes it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using uBenchmark;
using Xunit;

namespace tests
{
	public class run_tests
	{
		/// <summary>
		/// Matches create_html_run_report's parameters so Delegate.CreateDelegate can bind it to
		/// the window by name.
		/// </summary>
		unsafe delegate string run_report(bench_params bp, benchmarks_results* br, string dir);

		/// <summary>
		/// Runs the list as its button does, closing the final message box, and returns the
		/// folder that holds the reports. The folder goes with the launcher's temporary files.
		/// </summary>
		static string run(launcher app, bool selected_only)
		{
			// A Windows Forms timer ticks on the UI thread while a modal box runs its own message
			// loop, so it can close the final box that would otherwise block run_benchmark_list.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (sender, e) =>
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToArray())
				{
					form.Close();
				}
			};
			timer.Start();
			string benchmarks = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "benchmarks");
			app.call("run_benchmark_list", selected_only);
			timer.Dispose();
			string reports = Path.Combine(launcher.dir, "reports");
			// Single expects exactly one folder under benchmarks, the one this run created.
			Directory.Move(Directory.GetDirectories(benchmarks).Single(), reports);
			// The emptied benchmarks folder is removed so the next test again finds only its own
			// report folder.
			Directory.Delete(benchmarks);
			Assert.True(File.Exists(Path.Combine(reports, "report_background.jpg")));
			return reports;
		}

		[Fact]
		public void run_selected_writes_a_report_with_a_graph_and_csv_per_run()
		{
			using (launcher app = new launcher(true, false, launcher.preset_file("Other", 0, 0, 1), launcher.preset_file("Chosen", 2, 1, 2)))
			{
				app.presets.SelectedIndex = 1;
				string dir = run(app, true);
				Assert.Equal(new[] { "Chosen.html" }, Directory.GetFiles(dir, "*.html").Select(Path.GetFileName));
				string report = File.ReadAllText(Path.Combine(dir, "Chosen.html"));
				Assert.Contains("Resolution: 1280x1024; Quality: High; SSAA: On; Texture filtering: AF 16X; Motion Blur: Normal; Tesselation: High; VSync: Off; Advanced PhysX: On;", report);
				// One row per run, and Chosen has 2 runs.
				Assert.Equal(2, Regex.Matches(report, "<tr><td>Run ").Count);
				Assert.EndsWith("</table></div></div></body></html>", report);
				for (int run = 0; run < 2; run++)
				{
					Assert.Contains("<img src=\"Chosen_run" + run + ".svg\"", report);
					string svg = File.ReadAllText(Path.Combine(dir, "Chosen_run" + run + ".svg"));
					Assert.Matches("<g id=\"traceGroupNode\"[^>]*>\\s*<path d=\" M 400 [0-9.]+ L [0-9.]+ [0-9.]+ ", svg);
					string[] csv = File.ReadAllLines(Path.Combine(dir, "Chosen_run" + run + ".csv"));
					Assert.Equal("frame, fps, time", csv[0]);
					// The first data row is frame 0 at time 0.
					Assert.Matches("^0, [0-9.]+, 0$", csv[1]);
					Assert.True(csv.Length > 4);
				}
			}
		}

		[Fact]
		public void run_all_writes_a_report_per_preset()
		{
			using (launcher app = new launcher(true, false, launcher.preset_file("First", 0, 0, 1), launcher.preset_file("Second", 0, 0, 1)))
			{
				string dir = run(app, false);
				// GetFiles gives no set order, so the names are sorted before comparing.
				Assert.Equal(new[] { "First.html", "Second.html" }, Directory.GetFiles(dir, "*.html").Select(Path.GetFileName).OrderBy(name => name));
				Assert.Equal(2, Directory.GetFiles(dir, "*.svg").Length);
			}
		}

		[Fact]
		public unsafe void run_report_gives_average_min_and_max_fps()
		{
			using (launcher app = new launcher(true, false, launcher.preset_file("Figures", 0, 0, 1)))
			{
				// A zeroed struct has _size 0, so add_run allocates the run list instead of
				// reallocating it.
				benchmarks_results results = new benchmarks_results();
				// 10 frames of 10000 µs and 10 of 20000 µs make 300000 µs, so average FPS is 20 /
				// 0.3 = 66.7, min 1000000 / 20000 = 50 and max 1000000 / 10000 = 100.
				native_vector.add_run(&results, Enumerable.Repeat(10000u, 10).Concat(Enumerable.Repeat(20000u, 10)).ToArray());
				run_report create_html_run_report = (run_report)Delegate.CreateDelegate(typeof(run_report), app.window, "create_html_run_report");
				string rows = create_html_run_report(app.selected, &results, launcher.dir);
				// The rows string is already built, so the unmanaged runs can be freed before the
				// checks.
				native_vector.free(&results);
				// 20 frames in 0.3 s, the longest 20 ms and the shortest 10 ms.
				Assert.StartsWith("<tr><td>Run 0</td><td>Average FPS: 66.7<br />Min FPS: 50.0<br />Max FPS: 100.0</td></tr>", rows);
				Assert.Single(Regex.Matches(rows, "<tr><td>Run ").Cast<Match>());
				// The CSV leaves out the first three and the last three samples; the graph's
				// ceiling is the max fps rounded up to a multiple of 10, so its top label is 90.
				Assert.Equal(15, File.ReadAllLines(Path.Combine(launcher.dir, "Figures_run0.csv")).Length);
				Assert.Matches(">90</text>\\s*</g>", File.ReadAllText(Path.Combine(launcher.dir, "Figures_run0.svg")));
			}
		}
	}
}
