using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using uBenchmark;
using Xunit;

// The window is driven from one thread at a time, and the tests share its registry values.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
	/// <summary>
	/// benchmark_window as the program joins it: the registry values set first, then the window
	/// created and its Load raised. Private members are reached through reflection. Disposing puts
	/// the registry values back as they were and removes the files that the test wrote.
	/// </summary>
	sealed class launcher : IDisposable
	{
		const string key = "HKEY_CURRENT_USER\\Software\\nortaTro\\Metro Redux\\Benchmark";
		static readonly string[] value_names = { "LoadLast", "AutoSaveChanges", "Presets" };
		readonly object[] old_values = value_names.Select(name => Registry.GetValue(key, name, null)).ToArray();

		/// <summary>
		/// Where the tests' preset files go; removed when a launcher is disposed.
		/// </summary>
		public static readonly string dir = Path.Combine(Path.GetTempPath(), "launcher_tests");
		public readonly benchmark_window window;

		/// <summary>
		/// The window as it starts with these stored settings; with load_last on, it opens the
		/// listed preset files.
		/// </summary>
		public launcher(bool load_last, bool save_on_exit, params string[] presets)
		{
			Registry.SetValue(key, "LoadLast", load_last);
			Registry.SetValue(key, "AutoSaveChanges", save_on_exit);
			Registry.SetValue(key, "Presets", presets);
			this.window = new benchmark_window();
			this.call("OnLoad", EventArgs.Empty);
		}

		/// <summary>
		/// Writes a preset file named after the preset: DX11, 1280x1024, scene 1, every other
		/// setting 1 but tesselation 2 and vsync 0.
		/// </summary>
		public static string preset_file(string name, ushort quality, ushort physx, ushort runs)
		{
			Directory.CreateDirectory(dir);
			string file_name = Path.Combine(dir, name + ".mbcfg");
			new bench_params(name, 1, 1280, 1024, 3u, quality, 1, 1, 2, physx, 1, 0, 1, runs).save(file_name);
			return file_name;
		}

		public static object registry(string name)
		{
			return Registry.GetValue(key, name, null);
		}

		public T field<T>(string name)
		{
			return (T)typeof(benchmark_window).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.window);
		}

		public object call(string name, params object[] args)
		{
			return typeof(benchmark_window).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this.window, args);
		}

		public void click(string handler)
		{
			this.call(handler, this.window, EventArgs.Empty);
		}

		public ListBox presets
		{
			get { return this.field<ListBox>("lbPresets"); }
		}

		public bench_params selected
		{
			get { return (bench_params)this.presets.SelectedItem; }
		}

		/// <summary>
		/// Every setting of a preset, its name and saved state aside.
		/// </summary>
		public static string settings(bench_params bp)
		{
			return string.Join(",", bp._dx_api, bp._resolution, bp._resolution._res_index, bp._quality, bp._texture_filtering, bp._ssaa, bp._tesselation, bp._physx, bp._blur_level, bp._vsync, bp._scene, bp._runs);
		}

		public void Dispose()
		{
			this.window.Dispose();
			RegistryKey values = Registry.CurrentUser.CreateSubKey("Software\\nortaTro\\Metro Redux\\Benchmark");
			for (int i = 0; i < value_names.Length; i++)
			{
				if (this.old_values[i] == null)
				{
					values.DeleteValue(value_names[i], false);
				}
				else
				{
					values.SetValue(value_names[i], this.old_values[i]);
				}
			}
			values.Close();
			if (Directory.Exists(dir))
			{
				Directory.Delete(dir, true);
			}
		}
	}
}
