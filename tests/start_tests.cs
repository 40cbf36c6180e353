/*
 * Checks what benchmark_window does at start-up with the stored settings: with LoadLast on it
 * reopens the listed preset files, skipping missing ones, and restores both check boxes; with it
 * off the list stays empty.
 */
using System.Linq;
using System.Windows.Forms;
using uBenchmark;
using Xunit;

namespace tests
{
	public class start_tests
	{
		[Fact]
		public void load_restores_the_last_presets_and_check_boxes()
		{
			string file_name = launcher.preset_file("Stored", 2, 1, 5);
			// The second path names a file that preset_file never wrote.
			using (launcher app = new launcher(true, true, file_name, launcher.dir + "/gone.mbcfg"))
			{
				// The file that is gone is skipped.
				Assert.Single(app.presets.Items);
				Assert.Equal(0, app.presets.SelectedIndex);
				Assert.Equal("Stored", app.selected._name);
				Assert.Equal(file_name, app.selected.file_name());
				// The settings match the file's arguments: quality 2, PhysX 1 and 5 runs.
				Assert.Equal("1,1280x1024,3,2,1,1,2,1,1,0,1,5", launcher.settings(app.selected));
				Assert.True(app.field<CheckBox>("chkLoadLast").Checked);
				Assert.True(app.field<CheckBox>("chkSaveOnExit").Checked);
				Assert.Equal(new[] { "DX10", "DX11" }, app.field<ComboBox>("cbDirectX").Items.Cast<string>());
				Assert.Equal(2, app.field<ComboBox>("cbScene").Items.Count);
				ComboBox resolutions = app.field<ComboBox>("cbResolution");
				// The resolution combo follows the loaded preset's 1280x1024.
				Assert.Equal("1280x1024", resolutions.SelectedItem.ToString());
				// Each listed resolution fits the screen and is indexed by its position.
				for (int i = 0; i < resolutions.Items.Count; i++)
				{
					resolution_params resolution = (resolution_params)resolutions.Items[i];
					Assert.Equal((uint)i, resolution._res_index);
					Assert.True(resolution._res_width <= Screen.PrimaryScreen.Bounds.Width && resolution._res_height <= Screen.PrimaryScreen.Bounds.Height);
				}
			}
		}

		[Fact]
		public void load_opens_nothing_with_load_last_off()
		{
			// The file exists and is listed, yet with LoadLast off nothing is opened.
			using (launcher app = new launcher(false, false, launcher.preset_file("Stored", 2, 1, 5)))
			{
				Assert.Empty(app.presets.Items);
				Assert.False(app.field<CheckBox>("chkLoadLast").Checked);
				// With no presets, Run All stays disabled.
				Assert.False(app.field<Button>("btnRunAll").Enabled);
			}
		}
	}
}
