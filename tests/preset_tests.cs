/*
 * Exercises preset editing in benchmark_window: each test stores registry settings through
 * launcher, invokes private handlers by reflection, then checks the list, the selection, the
 * buttons and the bench_params fields. Settings are compared as launcher.settings strings, in the
 * order DirectX API, resolution, resolution index, quality, texture filtering, SSAA, tesselation,
 * PhysX, blur, vsync, scene, runs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using uBenchmark;
using Xunit;

namespace tests
{
	public class preset_tests
	{
		[Fact]
		public void new_adds_a_distinct_selected_unsaved_preset_with_defaults()
		{
			using (launcher app = new launcher(false, false))
			{
				// Two clicks are needed to check that a second new preset gets a name different
				// from the first and becomes the selection at index 1.
				app.click("btnNewPreset_Click");
				bench_params first = app.selected;
				app.click("btnNewPreset_Click");
				Assert.Equal(2, app.presets.Items.Count);
				Assert.Equal(1, app.presets.SelectedIndex);
				Assert.NotEqual(first._name, app.selected._name);
				Assert.DoesNotContain(".", app.selected._name);
				// A new preset is DirectX API 1 at 1280x1024 (resolution index 3), with every
				// other setting and the scene 0, and 3 runs.
				Assert.Equal("1,1280x1024,3,0,0,0,0,0,0,0,0,3", launcher.settings(app.selected));
				Assert.False(app.selected._saved);
				Assert.Equal("", app.selected.file_name());
				Assert.True(app.field<Button>("btnSavePreset").Enabled);
				Assert.True(app.field<ComboBox>("cbTesselation").Enabled);
			}
		}

		[Fact]
		public void clone_copies_every_setting_under_a_new_name()
		{
			// With LoadLast on, the one listed file is opened and selected at index 0, so the
			// clone lands at index 1.
			using (launcher app = new launcher(true, false, launcher.preset_file("Source", 2, 1, 5)))
			{
				bench_params source = app.selected;
				app.click("btnClonePreset_Click");
				Assert.Equal(1, app.presets.SelectedIndex);
				Assert.NotSame(source, app.selected);
				Assert.NotEqual(source._name, app.selected._name);
				Assert.Equal(launcher.settings(source), launcher.settings(app.selected));
				Assert.False(app.selected._saved);
				Assert.Equal("", app.selected.file_name());
			}
		}

		[Fact]
		public void save_then_open_round_trips_and_clamps_to_the_listed_resolutions()
		{
			using (launcher app = new launcher(false, false))
			{
				string file_name = launcher.preset_file("Saved", 3, 1, 7);
				Assert.Contains("<quality>3</quality>", File.ReadAllText(file_name));
				// The name passed in ends in .mbcfg and every setting is 0, so the assertions
				// below can only pass if load replaces them from the file.
				bench_params opened = new bench_params("Saved.mbcfg", 0, 0, 0, 0u, 0, 0, 0, 0, 0, 0, 0, 0, 3);
				Assert.True(opened.load(file_name));
				Assert.Equal("Saved", opened._name);
				// Quality 3, PhysX 1 and 7 runs come from preset_file's arguments; the rest are
				// its fixed values.
				Assert.Equal("1,1280x1024,3,3,1,1,2,1,1,0,1,7", launcher.settings(opened));
				Assert.True(opened._saved);
				// The name comes from the file loaded, not from the object's earlier name.
				bench_params renamed = new bench_params("Preset 1", 0, 0, 0, 0u, 0, 0, 0, 0, 0, 0, 0, 0, 3);
				Assert.True(renamed.load(file_name));
				Assert.Equal("Saved", renamed._name);

				// A resolution that is not listed falls back to the last listed one.
				ComboBox resolutions = app.field<ComboBox>("cbResolution");
				// 1000 matches no listed width, so the check has to change the resolution.
				opened._resolution._res_width = 1000;
				app.call("check_supported_api_and_resolutions", opened);
				Assert.Equal(resolutions.Items[resolutions.Items.Count - 1].ToString(), opened._resolution.ToString());
				Assert.Equal((uint)(resolutions.Items.Count - 1), opened._resolution._res_index);
				// Changing the resolution counts as an edit, so the preset is no longer saved.
				Assert.False(opened._saved);

				Assert.False(new bench_params("x", 0, 0, 0, 0u, 0, 0, 0, 0, 0, 0, 0, 0, 3).load(Path.Combine(launcher.dir, "gone.mbcfg")));

				// A file that differs only in Advanced PhysX is not equal, so opening it offers the replacement.
				bench_params listed = new bench_params("Saved", 0, 0, 0, 0u, 0, 0, 0, 0, 0, 0, 0, 0, 3);
				// Both calls write the same Saved.mbcfg, so listed is loaded with PhysX 0 before
				// the file is rewritten with PhysX 1.
				listed.load(launcher.preset_file("Saved", 3, 0, 7));
				bench_params physx = new bench_params("Saved", 0, 0, 0, 0u, 0, 0, 0, 0, 0, 0, 0, 0, 3);
				physx.load(launcher.preset_file("Saved", 3, 1, 7));
				// op_Equality is called as a method and its result compared with 0 and 1: 0 while
				// the PhysX values differ, 1 once they match.
				Assert.Equal(0, listed.op_Equality(physx));
				physx._physx = 0;
				Assert.Equal(1, listed.op_Equality(physx));
			}
		}

		[Fact]
		public void delete_moves_the_selection_back_and_the_buttons_follow()
		{
			using (launcher app = new launcher(true, false, launcher.preset_file("A", 0, 0, 3), launcher.preset_file("B", 0, 0, 3), launcher.preset_file("C", 0, 0, 3)))
			{
				app.presets.SelectedIndex = 2;
				app.click("btnDeletePreset_Click");
				Assert.Equal("B", app.selected._name);
				app.presets.SelectedIndex = 0;
				app.click("btnDeletePreset_Click");
				Assert.Equal(0, app.presets.SelectedIndex);
				Assert.Equal("B", app.selected._name);
				Assert.True(app.field<Button>("btnDeletePreset").Enabled);
				// Removing the last preset leaves nothing selected and disables delete and both
				// run buttons.
				app.click("btnDeletePreset_Click");
				Assert.Equal(-1, app.presets.SelectedIndex);
				Assert.False(app.field<Button>("btnDeletePreset").Enabled);
				Assert.False(app.field<Button>("btnRunSelected").Enabled);
				Assert.False(app.field<Button>("btnRunAll").Enabled);
			}
		}

		[Fact]
		public void editing_a_setting_marks_only_that_preset_unsaved()
		{
			using (launcher app = new launcher(true, false, launcher.preset_file("A", 0, 0, 3), launcher.preset_file("B", 0, 0, 3)))
			{
				bench_params b = (bench_params)app.presets.Items[1];
				// A preset just loaded from its file is saved, so saving starts disabled.
				Assert.False(app.field<Button>("btnSavePreset").Enabled);
				app.field<ComboBox>("cbQuality").SelectedIndex = 2;
				app.field<ComboBox>("cbTesselation").SelectedIndex = 3;
				Assert.Equal(2, app.selected._quality);
				Assert.Equal(3, app.selected._tesselation);
				Assert.False(app.selected._saved);
				Assert.True(app.field<Button>("btnSavePreset").Enabled);
				// B was never edited, so selecting it shows it as saved and disables saving again.
				app.presets.SelectedIndex = 1;
				Assert.True(b._saved);
				Assert.False(app.field<Button>("btnSavePreset").Enabled);
			}
		}

		[Fact]
		public void exit_saves_changed_presets_to_their_files_and_remembers_them()
		{
			string file_name = launcher.preset_file("A", 0, 0, 3);
			using (launcher app = new launcher(true, true, file_name))
			{
				app.field<ComboBox>("cbQuality").SelectedIndex = 3;
				// OnFormClosing is invoked directly with a user close, so the window is not
				// actually closed before the checks.
				app.call("OnFormClosing", new FormClosingEventArgs(CloseReason.UserClosing, false));
				Assert.True(app.selected._saved);
				Assert.Contains("<quality>3</quality>", File.ReadAllText(file_name));
				// The Presets value then holds the paths of the open preset files.
				Assert.Equal(new[] { file_name }, (string[])launcher.registry("Presets"));
			}
		}
	}
}
