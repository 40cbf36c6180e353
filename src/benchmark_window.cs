/*
 * Keeps a list of benchmark presets, edits the selected one through combo boxes, runs an external
 * game once per run, and writes an HTML report with an SVG graph and a CSV for each run. The list
 * box holds the bench_params objects themselves. Selecting one copies its fields into the
 * controls, and each control handler writes a differing value back and clears the preset's saved
 * flag. The API and resolution lists are filled on load, and presets are clamped to them. Reports
 * chain a header, a preset summary, run rows and per-run graphs. Registry values carry the two
 * check boxes and the preset files between sessions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Globalization;
using Microsoft.Win32;

namespace uBenchmark
{
	public partial class benchmark_window : Form
	{
		/// <summary>
		/// Mirrors chkLoadLast through its CheckedChanged handler; it is read during load to decide
		/// whether the remembered preset files are reopened.
		/// </summary>
		private bool _load_last_preset;

		/// <summary>
		/// Mirrors chkSaveOnExit. When set, closing writes each changed preset that has a file name
		/// back to that file without a dialog.
		/// </summary>
		private bool _save_changes_on_exit;

		private Button btnClose;

		private Button btnRunAll;

		private GroupBox grpPresets;

		private GroupBox grpParams;

		private OpenFileDialog openFileDialog;

		/// <summary>
		/// Holds the bench_params objects themselves; the selected item is the preset that every
		/// parameter handler edits.
		/// </summary>
		private ListBox lbPresets;

		private Button btnNewPreset;

		private Button btnOpenPreset;

		private Button btnDeletePreset;

		private Button btnClonePreset;

		private Button btnSavePreset;

		private SaveFileDialog saveFileDialog;

		private Label lblResolution;

		private ComboBox cbQuality;

		private Label lblQuality;

		/// <summary>
		/// Filled on load with resolution_params for only the sizes that fit the primary screen;
		/// each item's _res_index equals its position in this list.
		/// </summary>
		private ComboBox cbResolution;

		private ComboBox cbTextureFiltering;

		private Label lblTextureFiltering;

		/// <summary>
		/// Hidden and disabled API list. Its selected index is a preset's _dx_api, and index 1 is
		/// the one that allows tesselation.
		/// </summary>
		private ComboBox cbDirectX;

		private Label lblDirectX;

		private PictureBox pbBenchLogo;

		private CheckBox chkSaveOnExit;

		private CheckBox chkLoadLast;

		private ComboBox cbScene;

		private Label lblScene;

		private NumericUpDown numRuns;

		/// <summary>
		/// Hidden picture box that only carries the report background image, which
		/// run_benchmark_list saves beside each report.
		/// </summary>
		private PictureBox pbReportBackground;

		private ToolTip ttButtons;

		private Label lblRuns;

		private ComboBox cbMotionBlur;

		private Label lblMotionBlur;

		private ComboBox cbTesselation;

		private Label lblTesselation;

		private Button btnRunSelected;

		private Label lblPhysX;

		private ComboBox cbPhysX;

		private ComboBox cbSSAA;

		private Label lblSSAA;

		private GroupBox grpBench;

		private Label lblVSync;

		private ComboBox cbVSync;

		private IContainer components = null;

		/// <summary>
		/// The finally block makes the base form release its handle and controls even if releasing
		/// the component container throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					this.dispose_components();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// If building the controls or the first access update throws, the half-built form is
		/// disposed before the exception leaves the constructor.
		/// </summary>
		public benchmark_window()
		{
			bool initialized = false;
			try
			{
				this.InitializeComponent();
				// With the list still empty, this disables Run All, Run Selected, the parameter
				// group and the preset buttons that need a selection.
				this.update_params_access();
				initialized = true;
			}
			finally
			{
				if (!initialized)
				{
					base.Dispose(true);
				}
			}
		}

		private void dispose_components()
		{
			if (this.components != null)
			{
				this.components.Dispose();
			}
		}

		private static string[] motion_blur = new string[]
		{
			"Disabled",
			"Disabled",
			"Camera",
			"Camera + objects (DX10+)"
		};

		private static string[] skin_shading = new string[]
		{
			"Disabled",
			"Disabled",
			"Simple",
			"Sub-scattering"
		};

		private static string[] bump_mapping = new string[]
		{
			"Coarse",
			"Coarse",
			"Precise",
			"Precise"
		};

		private static string[] soft_particles = new string[]
		{
			"Disabled",
			"Disabled",
			"Enabled",
			"Enabled"
		};

		private static string[] shadow_resolution = new string[]
		{
			"2.35 Mpix",
			"4.19 Mpix",
			"6.55 Mpix",
			"9.43 Mpix"
		};

		private static string[] light_material_interaction = new string[]
		{
			"Normal",
			"Normal",
			"Normal",
			"Full"
		};

		private static string[] geometric_detail = new string[]
		{
			"Low",
			"Normal",
			"High",
			"Very high"
		};

		private static string[] detail_texturing = new string[]
		{
			"Disabled",
			"Enabled",
			"Enabled",
			"Enabled"
		};

		private static string[] ambient_occlusion = new string[]
		{
			"Approximate",
			"Approximate",
			"Precomputed + SSAO",
			"Precomputed + SSAO"
		};

		private static string[] image_post_processing = new string[]
		{
			"Normal",
			"Normal",
			"Full",
			"Full"
		};

		private static string[] parallax_mapping = new string[]
		{
			"Disabled",
			"Disabled",
			"Enabled",
			"Enabled with occlusion"
		};

		private static string[] shadow_filtering = new string[]
		{
			"Fast",
			"Normal",
			"Hi-quality",
			"Hi-quality"
		};

		private static string[] analytical_antialiasing = new string[]
		{
			"Disabled",
			"Disabled",
			"Disabled",
			"Enabled"
		};

		private static string[] volumetric_texturing = new string[]
		{
			"Disabled",
			"Disabled",
			"Low precision, disabled for sun",
			"Full quality, including sun"
		};

		/// <summary>
		/// Makes a preset fit this machine's lists. The API is capped at the last cbDirectX entry.
		/// The resolution is matched by width and height to a listed entry, whose position becomes
		/// _res_index, or is replaced by the last entry when none matches. Any change clears
		/// _saved. For example, 1280x1024 on a 1366x768 screen, whose list is 800x600, 1024x768 and
		/// 1280x720, becomes 1280x720 with index 2.
		/// </summary>
		private void check_supported_api_and_resolutions(bench_params bp)
		{
			// A copy taken before any change, so the end of the method can tell whether anything
			// moved.
			resolution_params old_resolution = new resolution_params(bp._resolution._res_width, bp._resolution._res_height, bp._resolution._res_index);
			ushort dx_api = bp._dx_api;
			int max_api = this.cbDirectX.Items.Count - 1;
			if (bp._dx_api > max_api)
			{
				bp._dx_api = (ushort)max_api;
			}
			for (int i = 0; i < this.cbResolution.Items.Count; i++)
			{
				resolution_params supported = (resolution_params)this.cbResolution.Items[i];
				if (bp._resolution._res_width == supported._res_width && bp._resolution._res_height == supported._res_height)
				{
					bp._resolution._res_index = (uint)i;
					break;
				}
				// Reached only when no earlier entry matched, since a match breaks out of the
				// loop. When the resolution list is empty the loop never runs and the preset keeps
				// its loaded size.
				if (i == this.cbResolution.Items.Count - 1)
				{
					bp._resolution._res_width = supported._res_width;
					bp._resolution._res_height = supported._res_height;
					bp._resolution._res_index = (uint)i;
				}
			}
			// All three resolution parts and the API are compared, so a preset that already fits
			// keeps its saved state.
			if (old_resolution._res_width != bp._resolution._res_width || old_resolution._res_height != bp._resolution._res_height || old_resolution._res_index != bp._resolution._res_index || dx_api != bp._dx_api)
			{
				bp._saved = false;
			}
		}

		/// <summary>
		/// Called by every parameter handler after it writes a new value; the access refresh then
		/// enables the Save button for the now unsaved preset.
		/// </summary>
		private void mark_preset_unsaved(uint index)
		{
			((bench_params)this.lbPresets.Items[(int)index])._saved = false;
			this.update_params_access();
		}

		/// <summary>
		/// Derives which controls may be used from the list count and the selection alone, so it
		/// can be called after any change.
		/// </summary>
		private void update_params_access()
		{
			this.btnRunAll.Enabled = this.lbPresets.Items.Count > 0;
			bool has_selection = this.lbPresets.SelectedIndex >= 0;
			this.btnRunSelected.Enabled = has_selection;
			this.grpParams.Enabled = has_selection;
			this.btnDeletePreset.Enabled = has_selection;
			this.btnClonePreset.Enabled = has_selection;
			this.btnSavePreset.Enabled = has_selection;
			if (has_selection)
			{
				bench_params bench_params = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
				// Tesselation is editable only for API index 1.
				this.cbTesselation.Enabled = bench_params._dx_api == 1;
				// Overrides the plain selection test above: Save is enabled only while the
				// selected preset has unsaved changes.
				this.btnSavePreset.Enabled = !bench_params._saved;
			}
		}

		private void update_quality_descriptions()
		{
			if (this.cbQuality.SelectedIndex >= 0)
			{
				switch (this.cbQuality.SelectedIndex)
				{
				}
			}
		}

		/// <summary>
		/// Copies the selected preset into the controls. Each assignment can fire that control's
		/// change handler, but the handlers compare the control with the preset first, so a value
		/// that already matches leaves _saved alone.
		/// </summary>
		private void update_selected_preset()
		{
			// Runs first so the parameter group and the tesselation box are enabled to match the
			// new selection before their values are set.
			this.update_params_access();
			if (this.lbPresets.SelectedIndex >= 0)
			{
				bench_params bench_params = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
				ushort dx_api = bench_params._dx_api;
				// An API index beyond the list is shown as the last entry. If the selected index
				// changes, the cbDirectX handler sees the difference, stores the shown index and
				// marks the preset unsaved.
				if (this.cbDirectX.Items.Count > dx_api)
				{
					this.cbDirectX.SelectedIndex = Convert.ToInt32(dx_api);
				}
				else
				{
					this.cbDirectX.SelectedIndex = this.cbDirectX.Items.Count - 1;
				}
				uint res_index = bench_params._resolution._res_index;
				// A resolution index past the list falls back to the last listed resolution in the
				// same way, and width and height are then taken from whichever entry ended up
				// selected.
				if (this.cbResolution.Items.Count > (int)res_index)
				{
					this.cbResolution.SelectedIndex = Convert.ToInt32(res_index);
				}
				else
				{
					this.cbResolution.SelectedIndex = this.cbResolution.Items.Count - 1;
				}
				resolution_params resolution = (resolution_params)this.cbResolution.Items[this.cbResolution.SelectedIndex];
				bench_params._resolution._res_width = resolution._res_width;
				bench_params._resolution._res_height = resolution._res_height;
				// These values must lie within their lists' ranges, because setting a
				// SelectedIndex outside the list throws. PhysX is the exception: any nonzero value
				// is shown as the second entry.
				this.cbQuality.SelectedIndex = Convert.ToInt32(bench_params._quality);
				this.cbTextureFiltering.SelectedIndex = Convert.ToInt32(bench_params._texture_filtering);
				this.cbMotionBlur.SelectedIndex = Convert.ToInt32(bench_params._blur_level);
				this.cbSSAA.SelectedIndex = Convert.ToInt32(bench_params._ssaa);
				this.cbPhysX.SelectedIndex = (bench_params._physx == 0) ? 0 : 1;
				this.cbTesselation.SelectedIndex = Convert.ToInt32(bench_params._tesselation);
				this.cbVSync.SelectedIndex = Convert.ToInt32(bench_params._vsync);
				// The scene is clamped in the preset itself before it is selected, so the scene
				// handler finds no difference and the preset keeps its saved state.
				if (this.cbScene.Items.Count <= bench_params._scene)
				{
					bench_params._scene = (ushort)(this.cbScene.Items.Count - 1);
				}
				this.cbScene.SelectedIndex = Convert.ToInt32(bench_params._scene);
				// _runs must lie between the spinner's limits of 1 and 99, because
				// NumericUpDown.Value throws outside Minimum and Maximum.
				this.numRuns.Value = Convert.ToDecimal(bench_params._runs);
			}
		}

		/// <summary>
		/// Builds one absolute move-and-line subpath for SVG path data, ending in a space so calls
		/// can be concatenated. en-US formatting keeps a dot as the decimal separator whatever the
		/// user's locale. For example, (400, 460) to (400, 2720) gives "M 400 460 L 400 2720 ".
		/// </summary>
		private string create_svg_line(float start_x, float start_y, float end_x, float end_y)
		{
			CultureInfo cultureInfo = new CultureInfo("en-US");
			return "M " + Convert.ToString(start_x, cultureInfo) + " " + Convert.ToString(start_y, cultureInfo) + " L " + Convert.ToString(end_x, cultureInfo) + " " + Convert.ToString(end_y, cultureInfo) + " ";
		}

		/// <summary>
		/// Writes the graph of one run as path.svg and its per-frame data as path.csv. The canvas
		/// is 4320 by 3240. The plot area spans x 400 to 4100 and y 2720, which is 0 fps, up to
		/// 460, which is max_fps. So 3700 units of width cover bench_time seconds and 2260 units of
		/// height cover max_fps. Elements are appended in drawing order, so later ones paint over
		/// earlier ones: background, grids, ticks and numbers, titles, the filled trace, its
		/// outline, and the axes last.
		/// </summary>
		private unsafe void create_svg_and_csv(bench_params bp, benchmarks_results* br, string path, uint max_fps, float bench_time, uint run)
		{
			CultureInfo cultureInfo = new CultureInfo("en-US");
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.AppendChild(xmlDocument.CreateDocumentType("svg", null, null, ""));
			XmlElement svgElement = xmlDocument.CreateElement("svg");
			svgElement.SetAttribute("viewBox", "0 0 " + Convert.ToString(4320, cultureInfo) + " " + Convert.ToString(3240, cultureInfo));
			svgElement.SetAttribute("version", "1.1");
			svgElement.SetAttribute("xmlns", "http://www.w3.org/2000/svg");
			xmlDocument.AppendChild(svgElement);
			xmlDocument.DocumentElement.AppendChild(xmlDocument.CreateElement("defs"));
			// Vertical gradient from red at the bottom of the filled shape to green at its top.
			XmlElement gradient = xmlDocument.CreateElement("linearGradient");
			gradient.SetAttribute("id", "GradientRedGreen");
			gradient.SetAttribute("x1", "0.0");
			gradient.SetAttribute("y1", "1.0");
			gradient.SetAttribute("x2", "0.0");
			gradient.SetAttribute("y2", "0.0");
			XmlElement stopRed = xmlDocument.CreateElement("stop");
			stopRed.SetAttribute("offset", "0");
			stopRed.SetAttribute("stop-color", "#DD0000");
			stopRed.SetAttribute("stop-opacity", "0.9");
			gradient.AppendChild(stopRed);
			XmlElement stopGreen = xmlDocument.CreateElement("stop");
			stopGreen.SetAttribute("offset", "1");
			stopGreen.SetAttribute("stop-color", "#00DD00");
			stopGreen.SetAttribute("stop-opacity", "0.5");
			gradient.AppendChild(stopGreen);
			// LastChild is the defs element appended just above, so the gradient is placed inside
			// it.
			xmlDocument.DocumentElement.LastChild.AppendChild(gradient);
			XmlElement backgroundGroup = xmlDocument.CreateElement("g");
			backgroundGroup.SetAttribute("stroke", "black");
			backgroundGroup.SetAttribute("stroke-width", "0");
			backgroundGroup.SetAttribute("fill", "#FFFFFF");
			backgroundGroup.SetAttribute("shape-rendering", "crispEdges");
			XmlElement backgroundRect = xmlDocument.CreateElement("rect");
			backgroundRect.SetAttribute("id", "graphWhiteRectangleNode");
			backgroundRect.SetAttribute("x", "0");
			backgroundRect.SetAttribute("y", "0");
			backgroundRect.SetAttribute("width", Convert.ToString(4320, cultureInfo));
			backgroundRect.SetAttribute("height", Convert.ToString(3240, cultureInfo));
			backgroundGroup.AppendChild(backgroundRect);
			xmlDocument.DocumentElement.AppendChild(backgroundGroup);
			XmlElement traceFillGroup = xmlDocument.CreateElement("g");
			// The CSV is written while the trace is built, so it holds the same frames as the
			// graph; when too few frames exist it has only the header line.
			TextWriter textWriter = new StreamWriter(path + ".csv");
			textWriter.Write("frame, fps, time\n");
			string trace = "";
			// A trace is drawn only when the run exists and has more than 9 frames. The loop drops
			// the first 3 and the last 3 frames, which leaves at least 4. Otherwise trace stays
			// empty, and the fill group and outline path are appended with no shape.
			if (native_vector.results_size(br) > run && native_vector.frames_size(*native_vector.results_at(br, run) + 32L) > 9ul)
			{
				// Example: with bench_time 60 s and max_fps 60, time_scale is about 61.67 units
				// per second and fps_scale about 37.67 units per fps, so 60 fps plots at y 460,
				// the top of the plot area.
				float time_scale = (float)(3700.0 / bench_time);
				float fps_scale = (float)(2260.0 / max_fps);
				traceFillGroup.SetAttribute("id", "traceFillGroupNode");
				traceFillGroup.SetAttribute("stroke", "#000080");
				traceFillGroup.SetAttribute("fill", "url(#GradientRedGreen)");
				traceFillGroup.SetAttribute("stroke-width", "1");
				XmlElement traceFillPath = xmlDocument.CreateElement("path");
				float elapsed = 0f;
				uint frame = 3u;
				while (frame < native_vector.frames_size(*native_vector.results_at(br, run) + 32L) - 3ul)
				{
					// Frame times arrive in microseconds; 16667 gives 0.016667 s and so about 60
					// fps.
					double frame_time = (float)*native_vector.frames_at(*native_vector.results_at(br, run) + 32L, frame) / 1000000.0;
					float fps = (float)(1.0 / frame_time);
					// The first kept frame starts the path at the left edge with no time added, so
					// its elapsed time in the CSV is 0. Each later frame first adds its own
					// duration.
					if (frame == 3u)
					{
						trace = " M " + Convert.ToString(400, cultureInfo) + " " + Convert.ToString((float)(2720.0 - (double)fps * (double)fps_scale), cultureInfo) + " L ";
					}
					else
					{
						elapsed = (float)(elapsed + frame_time);
						trace += Convert.ToString((float)((double)elapsed * (double)time_scale + 400.0), cultureInfo) + " " + Convert.ToString((float)(2720.0 - (double)fps * (double)fps_scale), cultureInfo) + " ";
					}
					// CSV frame numbers restart at 0 for the first kept frame, and elapsed time is
					// in seconds.
					textWriter.Write(Convert.ToString(frame - 3u, cultureInfo) + ", " + Convert.ToString(fps, cultureInfo) + ", " + Convert.ToString(elapsed, cultureInfo) + "\n");
					frame += 1u;
				}
				// Runs the path down to the right end of the baseline and back to the left edge,
				// then closes it, giving a shape the gradient can fill. The same string is reused
				// for the outline path below, so the outline also traces the baseline.
				trace += Convert.ToString(4100, cultureInfo) + " " + Convert.ToString(2720, cultureInfo) + " " + Convert.ToString(400, cultureInfo) + " " + Convert.ToString(2720, cultureInfo) + " z ";
				traceFillPath.SetAttribute("d", trace);
				traceFillPath.SetAttribute("fill", "url(#GradientRedGreen)");
				traceFillGroup.AppendChild(traceFillPath);
			}
			textWriter.Flush();
			textWriter.Close();
			byte font_size = 80;
			// Smaller x labels for runs over 99 s, where more 5-second ticks share the same width.
			if (bench_time > 99f)
			{
				font_size = 50;
			}
			// One tick per 5 seconds; bench_time 60 gives a step of about 308 units. The do-while
			// always draws the 0 s tick and continues while x is under 4100.
			float x_step = (float)(3700.0 / (bench_time / 5.0));
			float x = 400f;
			string x_grid = "";
			string x_pins = "";
			XmlElement xAxisNumbers = xmlDocument.CreateElement("g");
			xAxisNumbers.SetAttribute("id", "xAxisNumbersGroupNode");
			xAxisNumbers.SetAttribute("font-family", "Times New Roman");
			xAxisNumbers.SetAttribute("font-size", Convert.ToString(font_size, cultureInfo));
			xAxisNumbers.SetAttribute("text-anchor", "middle");
			uint seconds = 0u;
			do
			{
				XmlElement xLabel = xmlDocument.CreateElement("text");
				xLabel.SetAttribute("x", Convert.ToString(x, cultureInfo));
				xLabel.SetAttribute("y", Convert.ToString(2853, cultureInfo));
				xLabel.AppendChild(xmlDocument.CreateTextNode(Convert.ToString(seconds, cultureInfo)));
				xAxisNumbers.AppendChild(xLabel);
				// Each tick adds a full-height grid line and a short pin hanging 50 units below
				// the x axis.
				x_grid += this.create_svg_line(x, 460f, x, 2720f);
				x_pins += this.create_svg_line(x, 2770f, x, 2720f);
				x = (float)((double)x + (double)x_step);
				seconds += 5u;
			}
			while (x < 4100f);
			XmlElement xGridLines = xmlDocument.CreateElement("path");
			xGridLines.SetAttribute("id", "xGridLinesPathNode");
			xGridLines.SetAttribute("fill", "none");
			xGridLines.SetAttribute("stroke", "#C0C0FF");
			xGridLines.SetAttribute("stroke-width", "5");
			xGridLines.SetAttribute("d", x_grid);
			xmlDocument.DocumentElement.AppendChild(xGridLines);
			XmlElement xAxisPins = xmlDocument.CreateElement("path");
			xAxisPins.SetAttribute("id", "xAxisPinsPathNode");
			xAxisPins.SetAttribute("fill", "none");
			xAxisPins.SetAttribute("stroke", "#000000");
			xAxisPins.SetAttribute("stroke-width", "7");
			xAxisPins.SetAttribute("d", x_pins);
			xmlDocument.DocumentElement.AppendChild(xAxisPins);
			xmlDocument.DocumentElement.AppendChild(xAxisNumbers);
			// One grid line per 10 fps. The step is negative because y grows downward. max_fps 60
			// gives steps of about 377 units, labelled 0, 10, 20 and upward while y stays above
			// 460.
			float y_step = (float)(-2260.0 / (max_fps / 10.0));
			float y = 2720f;
			string y_grid = "";
			string y_pins = "";
			XmlElement yAxisNumbers = xmlDocument.CreateElement("g");
			yAxisNumbers.SetAttribute("id", "yAxisNumbersGroupNode");
			yAxisNumbers.SetAttribute("font-family", "Times New Roman");
			yAxisNumbers.SetAttribute("font-size", "80");
			yAxisNumbers.SetAttribute("text-anchor", "end");
			uint fps_label = 0u;
			do
			{
				XmlElement yLabel = xmlDocument.CreateElement("text");
				yLabel.SetAttribute("x", Convert.ToString(335, cultureInfo));
				// Moving the baseline down by 15 makes the 80-unit text sit about level with its
				// grid line.
				yLabel.SetAttribute("y", Convert.ToString(y + 15f, cultureInfo));
				yLabel.AppendChild(xmlDocument.CreateTextNode(Convert.ToString(fps_label, cultureInfo)));
				yAxisNumbers.AppendChild(yLabel);
				y_grid += this.create_svg_line(400f, y, 4100f, y);
				// Pins run 50 units left of the axis, short of where the right-anchored labels at
				// x 335 end.
				y_pins += this.create_svg_line(400f, y, 350f, y);
				y = (float)((double)y + (double)y_step);
				fps_label += 10u;
			}
			while (y > 460f);
			XmlElement yGridLines = xmlDocument.CreateElement("path");
			yGridLines.SetAttribute("id", "yGridLinesPathNode");
			yGridLines.SetAttribute("fill", "none");
			yGridLines.SetAttribute("stroke", "#C0C0FF");
			yGridLines.SetAttribute("stroke-width", "5");
			yGridLines.SetAttribute("d", y_grid);
			xmlDocument.DocumentElement.AppendChild(yGridLines);
			XmlElement yAxisPins = xmlDocument.CreateElement("path");
			yAxisPins.SetAttribute("id", "yAxisPinsPathNode");
			yAxisPins.SetAttribute("fill", "none");
			yAxisPins.SetAttribute("stroke", "#000000");
			yAxisPins.SetAttribute("stroke-width", "7");
			yAxisPins.SetAttribute("d", y_pins);
			xmlDocument.DocumentElement.AppendChild(yAxisPins);
			xmlDocument.DocumentElement.AppendChild(yAxisNumbers);
			XmlElement titleGroup = xmlDocument.CreateElement("g");
			titleGroup.SetAttribute("fill", "#000080");
			titleGroup.SetAttribute("font-family", "Arial");
			titleGroup.SetAttribute("font-weight", "bold");
			titleGroup.SetAttribute("font-size", "120");
			titleGroup.SetAttribute("text-anchor", "middle");
			XmlElement titleText = xmlDocument.CreateElement("text");
			titleText.SetAttribute("id", "titleTextNode");
			titleText.SetAttribute("x", "2160");
			titleText.SetAttribute("y", "256");
			titleText.SetAttribute("text-decoration", "underline");
			titleText.AppendChild(xmlDocument.CreateTextNode("METRO REDUX FRAMERATE (" + bp._name + ", Run " + Convert.ToString(run, cultureInfo) + ")"));
			titleGroup.AppendChild(titleText);
			xmlDocument.DocumentElement.AppendChild(titleGroup);
			XmlElement xAxisLabelGroup = xmlDocument.CreateElement("g");
			xAxisLabelGroup.SetAttribute("fill", "#000080");
			xAxisLabelGroup.SetAttribute("font-family", "Arial");
			xAxisLabelGroup.SetAttribute("font-weight", "bold");
			xAxisLabelGroup.SetAttribute("font-size", "100");
			xAxisLabelGroup.SetAttribute("text-anchor", "middle");
			XmlElement xAxisLabel = xmlDocument.CreateElement("text");
			xAxisLabel.SetAttribute("id", "xAxisLabelTextNode");
			xAxisLabel.SetAttribute("x", "2160");
			xAxisLabel.SetAttribute("y", "2993");
			xAxisLabel.SetAttribute("text-decoration", "underline");
			xAxisLabel.AppendChild(xmlDocument.CreateTextNode("Time (sec)"));
			xAxisLabelGroup.AppendChild(xAxisLabel);
			xmlDocument.DocumentElement.AppendChild(xAxisLabelGroup);
			XmlElement yAxisLabelGroup = xmlDocument.CreateElement("g");
			yAxisLabelGroup.SetAttribute("fill", "#000080");
			yAxisLabelGroup.SetAttribute("font-family", "Arial");
			yAxisLabelGroup.SetAttribute("font-weight", "bold");
			yAxisLabelGroup.SetAttribute("font-size", "100");
			yAxisLabelGroup.SetAttribute("text-anchor", "middle");
			XmlElement yAxisLabel = xmlDocument.CreateElement("text");
			yAxisLabel.SetAttribute("id", "yAxisLabelTextNode");
			yAxisLabel.SetAttribute("x", "175");
			yAxisLabel.SetAttribute("y", "1620");
			yAxisLabel.SetAttribute("text-decoration", "underline");
			// Rotates the label about its own anchor point, so it reads upward along the y axis.
			yAxisLabel.SetAttribute("transform", "rotate(-90,175,1620)");
			yAxisLabel.AppendChild(xmlDocument.CreateTextNode("FPS"));
			yAxisLabelGroup.AppendChild(yAxisLabel);
			xmlDocument.DocumentElement.AppendChild(yAxisLabelGroup);
			// The fill group is appended after the labels, so the filled trace covers the grid but
			// stays under the outline and the axes.
			xmlDocument.DocumentElement.AppendChild(traceFillGroup);
			XmlElement traceGroup = xmlDocument.CreateElement("g");
			traceGroup.SetAttribute("id", "traceGroupNode");
			traceGroup.SetAttribute("stroke", "#000000");
			traceGroup.SetAttribute("stroke-width", "3");
			traceGroup.SetAttribute("stroke-linejoin", "round");
			traceGroup.SetAttribute("stroke-linecap", "round");
			traceGroup.SetAttribute("fill", "none");
			XmlElement tracePath = xmlDocument.CreateElement("path");
			tracePath.SetAttribute("d", trace);
			tracePath.SetAttribute("stroke", "#000000");
			traceGroup.AppendChild(tracePath);
			xmlDocument.DocumentElement.AppendChild(traceGroup);
			XmlElement legendGroup = xmlDocument.CreateElement("g");
			legendGroup.SetAttribute("id", "legendGroupNode");
			legendGroup.SetAttribute("fill", "#000000");
			legendGroup.SetAttribute("font-family", "Arial");
			legendGroup.SetAttribute("font-weight", "bold");
			legendGroup.SetAttribute("font-size", "100");
			legendGroup.SetAttribute("text-anchor", "left");
			legendGroup.SetAttribute("stroke-width", "40");
			xmlDocument.DocumentElement.AppendChild(legendGroup);
			XmlElement axesPath = xmlDocument.CreateElement("path");
			axesPath.SetAttribute("shape-rendering", "crispEdges");
			axesPath.SetAttribute("fill", "none");
			axesPath.SetAttribute("stroke", "#000000");
			axesPath.SetAttribute("stroke-width", "12");
			// The axes go last so they draw over the fill. Each axis overshoots the plot area by
			// 55 units at both ends: the y axis runs from 405 to 2775 and the x axis from 345 to
			// 4155.
			axesPath.SetAttribute("d", this.create_svg_line(400f, 405f, 400f, 2775f) + this.create_svg_line(345f, 2720f, 4155f, 2720f));
			xmlDocument.DocumentElement.AppendChild(axesPath);
			xmlDocument.Save(path + ".svg");
		}

		/// <summary>
		/// Returns the document's opening: the doctype, the html element and a head with inline
		/// CSS. The body background names report_background.jpg, which run_benchmark_list writes
		/// into the same folder. The body itself comes from create_html_preset_report.
		/// </summary>
		private string create_html_header()
		{
			return "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" + "<html xmlns=\"http://www.w3.org/1999/xhtml\">" + "<head>" + "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />" + "<title>Metro Redux Benchmark Results</title>" + "<style type=\"text/css\">" + "body {font: 100% Verdana, Arial, Helvetica, sans-serif; background: url(report_background.jpg) #000000 no-repeat center top; margin: 0; padding: 0; text-align: center; color: #FFF; }" + ".centeredcolumn #container {width: 1004px; margin: 0 auto; padding-top: 140px; text-align: left; }" + ".centeredcolumn #content {padding-top: 10px; padding-right: 100px; padding-bottom: 0; padding-left: 20px; }" + "table.sample {border-width: 0px; border-spacing:; border-style: none; border-color: black; border-collapse: collapse; background-color: black; margin-left:auto; margin-right:auto; text-align:center; }" + "table.sample th {border-width: 2px; padding: 7px; border-style: solid; border-color: black; background-color: white; -moz-border-radius:; }" + "table.sample td {border-width: 2px; padding: 7px; border-style: solid; border-color: black; background-color: white; -moz-border-radius:; text-align:left; }" + "</style>" + "</head>";
		}

		/// <summary>
		/// Opens the body, the container divs and the table, and writes one title cell with the
		/// current local time, the preset name and its settings as the combo boxes' texts. It then
		/// appends create_html_run_report's rows, which close everything opened here.
		/// </summary>
		private unsafe string create_html_preset_report(bench_params bp, benchmarks_results* br, string dir)
		{
			string resolution;
			uint res_index = bp._resolution._res_index;
			// Same fallback to the last listed resolution as update_selected_preset uses.
			if (this.cbResolution.Items.Count > (int)res_index)
			{
				resolution = this.cbResolution.Items[(int)res_index].ToString();
			}
			else
			{
				resolution = this.cbResolution.Items[this.cbResolution.Items.Count - 1].ToString();
			}
			DateTime now = DateTime.Now;
			// The other settings index the combo lists directly, so they must be in range; PhysX
			// is folded to 0 or 1 first.
			return "<body class=\"centeredcolumn\">" + "<div id=\"container\">" + "<div id=\"content\">" + "<table class=\"sample\">" + "<tr style=\"color: White;\">" + "<td style=\"width: 100%; background-color: #121212;\" id=\"benchmarkRunTableTitle\" colspan=\"2\" rowspan=\"1\"><big>METRO REDUX BENCHMARK RESULTS</big><br /><big>" + now.ToString() + "</big><br /><big>" + bp._name + "</big><br />" + "<small>" + "<hr style=\"width: 100%; height: 2px;\" />" + "<span style=\"font-style: italic;\" id=\"benchmarkRunTableSettings\"><span style=\"font-weight: bold; font-style: italic;\">Options: </span>" + "Resolution: " + resolution + "; " + "Quality: " + this.cbQuality.Items[bp._quality].ToString() + "; " + "SSAA: " + this.cbSSAA.Items[bp._ssaa].ToString() + "; " + "Texture filtering: " + this.cbTextureFiltering.Items[bp._texture_filtering].ToString() + "; " + "Motion Blur: " + this.cbMotionBlur.Items[bp._blur_level].ToString() + "; " + "Tesselation: " + this.cbTesselation.Items[bp._tesselation].ToString() + "; " + "VSync: " + this.cbVSync.Items[bp._vsync].ToString() + "; " + "Advanced PhysX: " + this.cbPhysX.Items[(bp._physx == 0) ? 0 : 1].ToString() + "; " + "</span></small></td>" + "</tr>" + this.create_html_run_report(bp, br, dir);
		}

		/// <summary>
		/// Frames per second from a frame count and a time in microseconds: 3000 frames over
		/// 50,000,000 µs is 3000 / 50 = 60. Passing one frame with the longest or shortest frame
		/// time gives min or max fps; for example, a 40,000 µs frame gives 25.
		/// </summary>
		private float fps_float(uint frames, uint time)
		{
			return (float)((float)frames / ((float)time / 1000000.0));
		}

		/// <summary>
		/// A table row per run with its number and its average, min and max fps, then a row with its
		/// graph. Closes the table, the two divs and the body that create_html_preset_report opened.
		/// </summary>
		private unsafe string create_html_run_report(bench_params bp, benchmarks_results* br, string dir)
		{
			CultureInfo cultureInfo = new CultureInfo("en-US");
			string rows = "";
			// Reads the runs straight from the native results, treating each element as a
			// run_result pointer for its summary fields.
			for (uint run = 0u; run < native_vector.results_size(br); run++)
			{
				run_result* result = (run_result*)*native_vector.results_at(br, run);
				float average_fps = this.fps_float((uint)result->_frames_size, result->_total_time);
				// The slowest frame sets the minimum fps and the fastest frame the maximum.
				float min_fps = this.fps_float(1u, result->_longest_frame);
				float max_fps = this.fps_float(1u, result->_shortest_frame);
				// File base name shared by the run's SVG and CSV and used as a relative img src,
				// so the HTML finds the graph while it stays in the same folder as those files.
				string name = bp._name + "_run" + Convert.ToString(run, cultureInfo);
				// The graph's ceiling is the max fps rounded up to a multiple of 10.
				this.create_svg_and_csv(bp, br, Path.Combine(dir, name), (uint)Math.Ceiling(max_fps / 10.0) * 10u, result->_total_time / 1000000f, run);
				// Fps values are printed with one decimal and a dot separator.
				rows += "<tr><td>Run " + Convert.ToString(run, cultureInfo) + "</td><td>" + "Average FPS: " + average_fps.ToString("F1", cultureInfo) + "<br />" + "Min FPS: " + min_fps.ToString("F1", cultureInfo) + "<br />" + "Max FPS: " + max_fps.ToString("F1", cultureInfo) + "</td></tr>" + "<tr><td colspan=\"2\"><img src=\"" + name + ".svg\" alt=\"" + name + "\" width=\"100%\" /></td></tr>";
			}
			return rows + "</table>" + "</div>" + "</div>" + "</body>";
		}

		/// <summary>
		/// Creates and lays out the controls and attaches the event handlers. The API combo and its
		/// label are hidden and disabled, and the report background is a hidden 9 by 9 picture box
		/// that only carries its image. numRuns allows 1 to 99 runs and starts at 3. The
		/// resolution, API and scene lists start empty and are filled in benchmark_window_Load.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(benchmark_window));
			this.btnClose = new Button();
			this.btnRunAll = new Button();
			this.grpPresets = new GroupBox();
			this.chkSaveOnExit = new CheckBox();
			this.chkLoadLast = new CheckBox();
			this.btnDeletePreset = new Button();
			this.btnClonePreset = new Button();
			this.btnSavePreset = new Button();
			this.btnOpenPreset = new Button();
			this.btnNewPreset = new Button();
			this.lbPresets = new ListBox();
			this.pbReportBackground = new PictureBox();
			this.grpParams = new GroupBox();
			this.lblVSync = new Label();
			this.cbVSync = new ComboBox();
			this.cbSSAA = new ComboBox();
			this.lblPhysX = new Label();
			this.cbPhysX = new ComboBox();
			this.cbTesselation = new ComboBox();
			this.lblTesselation = new Label();
			this.cbMotionBlur = new ComboBox();
			this.lblMotionBlur = new Label();
			this.lblResolution = new Label();
			this.cbResolution = new ComboBox();
			this.cbQuality = new ComboBox();
			this.lblSSAA = new Label();
			this.lblTextureFiltering = new Label();
			this.lblQuality = new Label();
			this.cbTextureFiltering = new ComboBox();
			this.cbDirectX = new ComboBox();
			this.lblDirectX = new Label();
			this.numRuns = new NumericUpDown();
			this.cbScene = new ComboBox();
			this.lblRuns = new Label();
			this.lblScene = new Label();
			this.openFileDialog = new OpenFileDialog();
			this.saveFileDialog = new SaveFileDialog();
			this.pbBenchLogo = new PictureBox();
			this.ttButtons = new ToolTip(this.components);
			this.btnRunSelected = new Button();
			this.grpBench = new GroupBox();
			this.grpPresets.SuspendLayout();
			((ISupportInitialize)this.pbReportBackground).BeginInit();
			this.grpParams.SuspendLayout();
			((ISupportInitialize)this.numRuns).BeginInit();
			((ISupportInitialize)this.pbBenchLogo).BeginInit();
			this.grpBench.SuspendLayout();
			base.SuspendLayout();
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new Point(501, 339);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(80, 29);
			this.btnClose.TabIndex = 5;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			this.btnRunAll.Location = new Point(332, 339);
			this.btnRunAll.Name = "btnRunAll";
			this.btnRunAll.Size = new Size(80, 29);
			this.btnRunAll.TabIndex = 3;
			this.btnRunAll.Text = "Run All";
			this.btnRunAll.UseVisualStyleBackColor = true;
			this.btnRunAll.Click += new EventHandler(this.btnRunBenchmark_Click);
			this.grpPresets.Controls.Add(this.chkSaveOnExit);
			this.grpPresets.Controls.Add(this.chkLoadLast);
			this.grpPresets.Controls.Add(this.btnDeletePreset);
			this.grpPresets.Controls.Add(this.btnClonePreset);
			this.grpPresets.Controls.Add(this.btnSavePreset);
			this.grpPresets.Controls.Add(this.btnOpenPreset);
			this.grpPresets.Controls.Add(this.btnNewPreset);
			this.grpPresets.Controls.Add(this.lbPresets);
			this.grpPresets.Location = new Point(130, 12);
			this.grpPresets.Name = "grpPresets";
			this.grpPresets.Size = new Size(196, 356);
			this.grpPresets.TabIndex = 0;
			this.grpPresets.TabStop = false;
			this.grpPresets.Text = "Presets";
			this.chkSaveOnExit.AutoSize = true;
			this.chkSaveOnExit.Location = new Point(6, 333);
			this.chkSaveOnExit.Name = "chkSaveOnExit";
			this.chkSaveOnExit.Size = new Size(162, 17);
			this.chkSaveOnExit.TabIndex = 7;
			this.chkSaveOnExit.Text = "Save changed preset on exit";
			this.chkSaveOnExit.UseVisualStyleBackColor = true;
			this.chkSaveOnExit.CheckedChanged += new EventHandler(this.chkSaveOnExit_CheckedChanged);
			this.chkLoadLast.AutoSize = true;
			this.chkLoadLast.Location = new Point(6, 310);
			this.chkLoadLast.Name = "chkLoadLast";
			this.chkLoadLast.Size = new Size(144, 17);
			this.chkLoadLast.TabIndex = 6;
			this.chkLoadLast.Text = "Load last presets on start";
			this.chkLoadLast.UseVisualStyleBackColor = true;
			this.chkLoadLast.CheckedChanged += new EventHandler(this.chkLoadLast_CheckedChanged);
			this.btnDeletePreset.Image = (Image)componentResourceManager.GetObject("btnDeletePreset.Image");
			this.btnDeletePreset.Location = new Point(158, 19);
			this.btnDeletePreset.Name = "btnDeletePreset";
			this.btnDeletePreset.Size = new Size(32, 32);
			this.btnDeletePreset.TabIndex = 4;
			this.ttButtons.SetToolTip(this.btnDeletePreset, "Delete selected preset");
			this.btnDeletePreset.UseVisualStyleBackColor = true;
			this.btnDeletePreset.Click += new EventHandler(this.btnDeletePreset_Click);
			this.btnClonePreset.Image = (Image)componentResourceManager.GetObject("btnClonePreset.Image");
			this.btnClonePreset.Location = new Point(120, 19);
			this.btnClonePreset.Name = "btnClonePreset";
			this.btnClonePreset.Size = new Size(32, 32);
			this.btnClonePreset.TabIndex = 3;
			this.ttButtons.SetToolTip(this.btnClonePreset, "Clone selected preset");
			this.btnClonePreset.UseVisualStyleBackColor = true;
			this.btnClonePreset.Click += new EventHandler(this.btnClonePreset_Click);
			this.btnSavePreset.Image = (Image)componentResourceManager.GetObject("btnSavePreset.Image");
			this.btnSavePreset.Location = new Point(82, 19);
			this.btnSavePreset.Name = "btnSavePreset";
			this.btnSavePreset.Size = new Size(32, 32);
			this.btnSavePreset.TabIndex = 2;
			this.ttButtons.SetToolTip(this.btnSavePreset, "Save selected preset");
			this.btnSavePreset.UseVisualStyleBackColor = true;
			this.btnSavePreset.Click += new EventHandler(this.btnSavePreset_Click);
			this.btnOpenPreset.Image = (Image)componentResourceManager.GetObject("btnOpenPreset.Image");
			this.btnOpenPreset.Location = new Point(44, 19);
			this.btnOpenPreset.Name = "btnOpenPreset";
			this.btnOpenPreset.Size = new Size(32, 32);
			this.btnOpenPreset.TabIndex = 1;
			this.ttButtons.SetToolTip(this.btnOpenPreset, "Open saved preset");
			this.btnOpenPreset.UseVisualStyleBackColor = true;
			this.btnOpenPreset.Click += new EventHandler(this.btnOpenPreset_Click);
			this.btnNewPreset.Image = (Image)componentResourceManager.GetObject("btnNewPreset.Image");
			this.btnNewPreset.Location = new Point(6, 19);
			this.btnNewPreset.Name = "btnNewPreset";
			this.btnNewPreset.Size = new Size(32, 32);
			this.btnNewPreset.TabIndex = 0;
			this.ttButtons.SetToolTip(this.btnNewPreset, "Create new preset");
			this.btnNewPreset.UseVisualStyleBackColor = true;
			this.btnNewPreset.Click += new EventHandler(this.btnNewPreset_Click);
			this.lbPresets.FormattingEnabled = true;
			this.lbPresets.Location = new Point(6, 58);
			this.lbPresets.Name = "lbPresets";
			this.lbPresets.Size = new Size(184, 238);
			this.lbPresets.TabIndex = 5;
			this.lbPresets.SelectedIndexChanged += new EventHandler(this.lbPresets_SelectedIndexChanged);
			this.pbReportBackground.Image = (Image)componentResourceManager.GetObject("pbReportBackground.Image");
			this.pbReportBackground.InitialImage = (Image)componentResourceManager.GetObject("pbReportBackground.InitialImage");
			this.pbReportBackground.Location = new Point(31, 317);
			this.pbReportBackground.Name = "pbReportBackground";
			this.pbReportBackground.Size = new Size(9, 9);
			this.pbReportBackground.TabIndex = 8;
			this.pbReportBackground.TabStop = false;
			this.pbReportBackground.Visible = false;
			this.grpParams.Controls.Add(this.lblVSync);
			this.grpParams.Controls.Add(this.cbVSync);
			this.grpParams.Controls.Add(this.cbSSAA);
			this.grpParams.Controls.Add(this.lblPhysX);
			this.grpParams.Controls.Add(this.cbPhysX);
			this.grpParams.Controls.Add(this.cbTesselation);
			this.grpParams.Controls.Add(this.lblTesselation);
			this.grpParams.Controls.Add(this.cbMotionBlur);
			this.grpParams.Controls.Add(this.lblMotionBlur);
			this.grpParams.Controls.Add(this.lblResolution);
			this.grpParams.Controls.Add(this.cbResolution);
			this.grpParams.Controls.Add(this.cbQuality);
			this.grpParams.Controls.Add(this.lblSSAA);
			this.grpParams.Controls.Add(this.lblTextureFiltering);
			this.grpParams.Controls.Add(this.lblQuality);
			this.grpParams.Controls.Add(this.cbTextureFiltering);
			this.grpParams.Location = new Point(332, 12);
			this.grpParams.Name = "grpParams";
			this.grpParams.Size = new Size(249, 237);
			this.grpParams.TabIndex = 1;
			this.grpParams.TabStop = false;
			this.grpParams.Text = "Graphics";
			this.lblVSync.AutoSize = true;
			this.lblVSync.Location = new Point(6, 184);
			this.lblVSync.Name = "lblVSync";
			this.lblVSync.Size = new Size(38, 13);
			this.lblVSync.TabIndex = 27;
			this.lblVSync.Text = "VSync";
			this.cbVSync.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbVSync.FormattingEnabled = true;
			this.cbVSync.Items.AddRange(new object[]
			{
				"Off",
				"On"
			});
			this.cbVSync.Location = new Point(110, 181);
			this.cbVSync.Name = "cbVSync";
			this.cbVSync.Size = new Size(133, 21);
			this.cbVSync.TabIndex = 6;
			this.cbVSync.SelectedIndexChanged += new EventHandler(this.cbVSync_SelectedIndexChanged);
			this.cbSSAA.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbSSAA.FormattingEnabled = true;
			this.cbSSAA.Items.AddRange(new object[]
			{
				"Off",
				"On"
			});
			this.cbSSAA.Location = new Point(110, 73);
			this.cbSSAA.Name = "cbSSAA";
			this.cbSSAA.Size = new Size(133, 21);
			this.cbSSAA.TabIndex = 2;
			this.cbSSAA.SelectedIndexChanged += new EventHandler(this.cbSSAA_SelectedIndexChanged);
			this.lblPhysX.AutoSize = true;
			this.lblPhysX.Location = new Point(6, 211);
			this.lblPhysX.Name = "lblPhysX";
			this.lblPhysX.Size = new Size(89, 13);
			this.lblPhysX.TabIndex = 24;
			this.lblPhysX.Text = "Advanced PhysX";
			this.cbPhysX.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbPhysX.FormattingEnabled = true;
			this.cbPhysX.Items.AddRange(new object[]
			{
				"Off",
				"On"
			});
			this.cbPhysX.Location = new Point(110, 208);
			this.cbPhysX.Name = "cbPhysX";
			this.cbPhysX.Size = new Size(133, 21);
			this.cbPhysX.TabIndex = 7;
			this.cbPhysX.SelectedIndexChanged += new EventHandler(this.cbPhysX_SelectedIndexChanged);
			this.cbTesselation.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbTesselation.FormattingEnabled = true;
			this.cbTesselation.Items.AddRange(new object[]
			{
				"Off",
				"Normal",
				"High",
				"Very High"
			});
			this.cbTesselation.Location = new Point(110, 154);
			this.cbTesselation.Name = "cbTesselation";
			this.cbTesselation.Size = new Size(133, 21);
			this.cbTesselation.TabIndex = 5;
			this.cbTesselation.SelectedIndexChanged += new EventHandler(this.cbTesselation_SelectedIndexChanged);
			this.lblTesselation.AutoSize = true;
			this.lblTesselation.Location = new Point(6, 157);
			this.lblTesselation.Name = "lblTesselation";
			this.lblTesselation.Size = new Size(61, 13);
			this.lblTesselation.TabIndex = 22;
			this.lblTesselation.Text = "Tesselation";
			this.cbMotionBlur.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbMotionBlur.FormattingEnabled = true;
			this.cbMotionBlur.Items.AddRange(new object[]
			{
				"Off",
				"Normal"
			});
			this.cbMotionBlur.Location = new Point(110, 127);
			this.cbMotionBlur.Name = "cbMotionBlur";
			this.cbMotionBlur.Size = new Size(133, 21);
			this.cbMotionBlur.TabIndex = 4;
			this.cbMotionBlur.SelectedIndexChanged += new EventHandler(this.cbMotionBlur_SelectedIndexChanged);
			this.lblMotionBlur.AutoSize = true;
			this.lblMotionBlur.Location = new Point(6, 130);
			this.lblMotionBlur.Name = "lblMotionBlur";
			this.lblMotionBlur.Size = new Size(59, 13);
			this.lblMotionBlur.TabIndex = 20;
			this.lblMotionBlur.Text = "Motion blur";
			this.lblResolution.AutoSize = true;
			this.lblResolution.Location = new Point(6, 22);
			this.lblResolution.Name = "lblResolution";
			this.lblResolution.Size = new Size(57, 13);
			this.lblResolution.TabIndex = 16;
			this.lblResolution.Text = "Resolution";
			this.cbResolution.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbResolution.FormattingEnabled = true;
			this.cbResolution.Location = new Point(110, 19);
			this.cbResolution.Name = "cbResolution";
			this.cbResolution.Size = new Size(133, 21);
			this.cbResolution.TabIndex = 0;
			this.cbResolution.SelectedIndexChanged += new EventHandler(this.cbResolution_SelectedIndexChanged);
			this.cbQuality.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbQuality.FormattingEnabled = true;
			this.cbQuality.Items.AddRange(new object[]
			{
				"Low",
				"Medium",
				"High",
				"Very High"
			});
			this.cbQuality.Location = new Point(110, 46);
			this.cbQuality.Name = "cbQuality";
			this.cbQuality.Size = new Size(133, 21);
			this.cbQuality.TabIndex = 1;
			this.cbQuality.SelectedIndexChanged += new EventHandler(this.cbQuality_SelectedIndexChanged);
			this.lblSSAA.AutoSize = true;
			this.lblSSAA.Location = new Point(6, 76);
			this.lblSSAA.Name = "lblSSAA";
			this.lblSSAA.Size = new Size(35, 13);
			this.lblSSAA.TabIndex = 14;
			this.lblSSAA.Text = "SSAA";
			this.lblTextureFiltering.AutoSize = true;
			this.lblTextureFiltering.Location = new Point(6, 103);
			this.lblTextureFiltering.Name = "lblTextureFiltering";
			this.lblTextureFiltering.Size = new Size(79, 13);
			this.lblTextureFiltering.TabIndex = 14;
			this.lblTextureFiltering.Text = "Texture filtering";
			this.lblQuality.AutoSize = true;
			this.lblQuality.Location = new Point(6, 49);
			this.lblQuality.Name = "lblQuality";
			this.lblQuality.Size = new Size(39, 13);
			this.lblQuality.TabIndex = 13;
			this.lblQuality.Text = "Quality";
			this.cbTextureFiltering.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbTextureFiltering.FormattingEnabled = true;
			this.cbTextureFiltering.Items.AddRange(new object[]
			{
				"AF 4X",
				"AF 16X"
			});
			this.cbTextureFiltering.Location = new Point(110, 100);
			this.cbTextureFiltering.Name = "cbTextureFiltering";
			this.cbTextureFiltering.Size = new Size(133, 21);
			this.cbTextureFiltering.TabIndex = 3;
			this.cbTextureFiltering.SelectedIndexChanged += new EventHandler(this.cbTextureFiltering_SelectedIndexChanged);
			this.cbDirectX.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbDirectX.Enabled = false;
			this.cbDirectX.FormattingEnabled = true;
			this.cbDirectX.Location = new Point(63, 287);
			this.cbDirectX.Name = "cbDirectX";
			this.cbDirectX.Size = new Size(41, 21);
			this.cbDirectX.TabIndex = 0;
			this.cbDirectX.TabStop = false;
			this.cbDirectX.Visible = false;
			this.cbDirectX.SelectedIndexChanged += new EventHandler(this.cbDirectX_SelectedIndexChanged);
			this.lblDirectX.AutoSize = true;
			this.lblDirectX.Location = new Point(19, 290);
			this.lblDirectX.Name = "lblDirectX";
			this.lblDirectX.Size = new Size(42, 13);
			this.lblDirectX.TabIndex = 10;
			this.lblDirectX.Text = "DirectX";
			this.lblDirectX.Visible = false;
			this.numRuns.Location = new Point(110, 46);
			this.numRuns.Maximum = new decimal(new int[]
			{
				99,
				0,
				0,
				0
			});
			this.numRuns.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.numRuns.Name = "numRuns";
			this.numRuns.Size = new Size(37, 20);
			this.numRuns.TabIndex = 1;
			this.numRuns.TextAlign = HorizontalAlignment.Right;
			this.numRuns.Value = new decimal(new int[]
			{
				3,
				0,
				0,
				0
			});
			this.numRuns.ValueChanged += new EventHandler(this.numRuns_ValueChanged);
			this.cbScene.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbScene.Location = new Point(110, 19);
			this.cbScene.Name = "cbScene";
			this.cbScene.Size = new Size(133, 21);
			this.cbScene.TabIndex = 0;
			this.cbScene.SelectedIndexChanged += new EventHandler(this.cbScene_SelectedIndexChanged);
			this.lblRuns.AutoSize = true;
			this.lblRuns.Location = new Point(6, 48);
			this.lblRuns.Name = "lblRuns";
			this.lblRuns.Size = new Size(32, 13);
			this.lblRuns.TabIndex = 0;
			this.lblRuns.Text = "Runs";
			this.lblScene.AutoSize = true;
			this.lblScene.Location = new Point(6, 22);
			this.lblScene.Name = "lblScene";
			this.lblScene.Size = new Size(38, 13);
			this.lblScene.TabIndex = 0;
			this.lblScene.Text = "Scene";
			this.pbBenchLogo.Image = (Image)componentResourceManager.GetObject("pbBenchLogo.Image");
			this.pbBenchLogo.InitialImage = (Image)componentResourceManager.GetObject("pbBenchLogo.InitialImage");
			this.pbBenchLogo.Location = new Point(7, 12);
			this.pbBenchLogo.Name = "pbBenchLogo";
			this.pbBenchLogo.Size = new Size(117, 356);
			this.pbBenchLogo.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbBenchLogo.TabIndex = 7;
			this.pbBenchLogo.TabStop = false;
			this.btnRunSelected.Location = new Point(418, 339);
			this.btnRunSelected.Name = "btnRunSelected";
			this.btnRunSelected.Size = new Size(80, 29);
			this.btnRunSelected.TabIndex = 4;
			this.btnRunSelected.Text = "Run Selected";
			this.btnRunSelected.UseVisualStyleBackColor = true;
			this.btnRunSelected.Click += new EventHandler(this.btnRunSelected_Click);
			this.grpBench.Controls.Add(this.cbScene);
			this.grpBench.Controls.Add(this.lblScene);
			this.grpBench.Controls.Add(this.lblRuns);
			this.grpBench.Controls.Add(this.numRuns);
			this.grpBench.Location = new Point(332, 255);
			this.grpBench.Name = "grpBench";
			this.grpBench.Size = new Size(249, 78);
			this.grpBench.TabIndex = 2;
			this.grpBench.TabStop = false;
			this.grpBench.Text = "Benchmark";
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(587, 374);
			base.Controls.Add(this.grpBench);
			base.Controls.Add(this.btnRunSelected);
			base.Controls.Add(this.pbReportBackground);
			base.Controls.Add(this.cbDirectX);
			base.Controls.Add(this.lblDirectX);
			base.Controls.Add(this.pbBenchLogo);
			base.Controls.Add(this.grpParams);
			base.Controls.Add(this.grpPresets);
			base.Controls.Add(this.btnClose);
			base.Controls.Add(this.btnRunAll);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.Name = "benchmark_window";
			base.SizeGripStyle = SizeGripStyle.Hide;
			this.Text = "METRO Redux Benchmark [v3.00 x64]";
			base.FormClosing += new FormClosingEventHandler(this.benchmark_window_FormClosing);
			base.Load += new EventHandler(this.benchmark_window_Load);
			this.grpPresets.ResumeLayout(false);
			this.grpPresets.PerformLayout();
			((ISupportInitialize)this.pbReportBackground).EndInit();
			this.grpParams.ResumeLayout(false);
			this.grpParams.PerformLayout();
			((ISupportInitialize)this.numRuns).EndInit();
			((ISupportInitialize)this.pbBenchLogo).EndInit();
			this.grpBench.ResumeLayout(false);
			this.grpBench.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			// Closing goes through benchmark_window_FormClosing, which may ask to save each
			// changed preset.
			base.Close();
		}

		private void btnRunBenchmark_Click(object sender, EventArgs e)
		{
			// A single preset runs without asking, while several require confirmation. Run All is
			// disabled while the list is empty.
			if (this.lbPresets.Items.Count == 1 || MessageBox.Show("You have selected multiple presets to run in sequence and this might take a while. Do you really want to start?", "Warning", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				this.run_benchmark_list(false);
			}
		}

		/// <summary>
		/// Runs the game once per run of the selected preset, or of every listed preset, and writes
		/// each preset's report into a new folder under benchmarks, beside the launcher.
		/// </summary>
		private unsafe void run_benchmark_list(bool selected_only)
		{
			string base_dir = AppDomain.CurrentDomain.BaseDirectory;
			// The folder is named from local time, by year, month, day, hour, minute and second
			// with underscores, so batches sort in time order by name.
			string dir = Path.Combine(base_dir, "benchmarks", DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss"));
			Directory.CreateDirectory(dir);
			// The report's CSS names report_background.jpg.
			this.pbReportBackground.Image.Save(Path.Combine(dir, "report_background.jpg"), ImageFormat.Jpeg);
			// The presets are copied into a fixed array, so the loop does not depend on the list
			// box while it runs.
			object[] presets = selected_only ? new object[] { this.lbPresets.SelectedItem } : this.lbPresets.Items.Cast<object>().ToArray();
			foreach (bench_params bp in presets)
			{
				// Fresh native results for each preset; they are released once that preset's
				// report is written.
				benchmarks_results results = new benchmarks_results();
				for (uint run = 0u; run < bp._runs; run++)
				{
					// The game writes one frame time per line, in whole microseconds.
					string output = Path.Combine(dir, bp._name + "_run" + run + ".txt");
					// Each setting is passed as its numeric value. The call blocks until the game
					// exits, so runs happen one after another and the window does not respond in
					// the meantime.
					using (Process game = Process.Start(Path.Combine(base_dir, "game.exe"), "-scene " + bp._scene + " -width " + bp._resolution._res_width + " -height " + bp._resolution._res_height + " -quality " + bp._quality + " -ssaa " + bp._ssaa + " -texture_filtering " + bp._texture_filtering + " -motion_blur " + bp._blur_level + " -tesselation " + bp._tesselation + " -physx " + bp._physx + " -vsync " + bp._vsync + " -dx_api " + bp._dx_api + " -output \"" + output + "\""))
					{
						game.WaitForExit();
					}
					// Every line must parse as an unsigned integer, or uint.Parse throws out of
					// this method. The parsed frame times become this run's entry in results.
					native_vector.add_run(&results, Array.ConvertAll(File.ReadAllLines(output), uint.Parse));
				}
				// The report file is named after the preset, and the SVG and CSV files for its
				// runs are written during this call.
				File.WriteAllText(Path.Combine(dir, bp._name + ".html"), this.create_html_header() + this.create_html_preset_report(bp, &results, dir) + "</html>");
				native_vector.free(&results);
			}
			MessageBox.Show("The benchmark reports are in " + dir);
		}

		/// <summary>
		/// The name, followed by the first number from number up when it is taken, that no listed
		/// preset has. Number 0 tries the bare name first.
		/// </summary>
		private string unique_preset_name(string name, uint number)
		{
			// Example: with "Preset 1" and "Preset 2" listed, name "Preset" and number 1 give
			// "Preset 3". Names are compared exactly, case included.
			string candidate = number == 0u ? name : name + " " + number;
			while (this.lbPresets.Items.Cast<bench_params>().Any(listed => listed._name == candidate))
			{
				number++;
				candidate = name + " " + number;
			}
			return candidate;
		}

		/// <summary>
		/// Selecting the new item fires lbPresets_SelectedIndexChanged, which loads the preset into
		/// the controls.
		/// </summary>
		private void add_and_select_preset(bench_params bench_params)
		{
			this.lbPresets.Items.Add(bench_params);
			this.lbPresets.SelectedIndex = this.lbPresets.Items.Count - 1;
		}

		private void btnNewPreset_Click(object sender, EventArgs e)
		{
			// The last API, 1280x1024 clamped to a listed resolution, every other setting 0 and 3 runs.
			bench_params bench_params = new bench_params(this.unique_preset_name("Preset", 1u), (ushort)(this.cbDirectX.Items.Count - 1), 1280, 1024, 0u, 0, 0, 0, 0, 0, 0, 0, 0, 3);
			// On a screen smaller than 1280x1024, the preset gets the last listed size instead,
			// with its index recorded.
			this.check_supported_api_and_resolutions(bench_params);
			this.add_and_select_preset(bench_params);
		}

		private void btnClonePreset_Click(object sender, EventArgs e)
		{
			bench_params source = (bench_params)this.lbPresets.SelectedItem;
			// Copies every field under a name such as "Name copy", or "Name copy 1" when that is
			// taken.
			this.add_and_select_preset(new bench_params(this.unique_preset_name(source._name + " copy", 0u), source._dx_api, source._resolution._res_width, source._resolution._res_height, source._resolution._res_index, source._quality, source._texture_filtering, source._ssaa, source._tesselation, source._physx, source._blur_level, source._vsync, source._scene, source._runs));
		}

		/// <summary>
		/// Loads a preset file into a new object named after the file, which load may change. A
		/// preset whose name matches a listed one is not added: identical content is only reported,
		/// and otherwise the user may copy the loaded values over the listed preset.
		/// </summary>
		private void btnOpenPreset_Click(object sender, EventArgs e)
		{
			this.openFileDialog.Filter = "Metro Redux benchmark|*.mbcfg|All Files|*.*";
			if (this.openFileDialog.ShowDialog() == DialogResult.OK)
			{
				string safeFileName = this.openFileDialog.SafeFileName;
				string fileName = this.openFileDialog.FileName;
				bench_params bench_params = new bench_params(safeFileName, 0, 0, 0, 0u, 0, 0, 0, 0, 0, 0, 0, 0, 3);
				// A failed load discards the new object and leaves the list as it was.
				if (!bench_params.load(fileName))
				{
					bench_params.Dispose();
				}
				else
				{
					// Clamped before the comparison, so a file's out-of-range values are compared
					// in their adjusted form.
					this.check_supported_api_and_resolutions(bench_params);
					bench_params existing = null;
					int index = 0;
					// index ends at the matching entry, which the replace branch selects again.
					while (index < this.lbPresets.Items.Count)
					{
						bench_params candidate = (bench_params)this.lbPresets.Items[index];
						if (candidate._name == bench_params._name)
						{
							existing = candidate;
							break;
						}
						index++;
					}
					if (existing == null)
					{
						this.lbPresets.Items.Add(bench_params);
						this.lbPresets.SelectedIndex = this.lbPresets.Items.Count - 1;
					}
					else if (existing.op_Equality(bench_params) != 0)
					{
						MessageBox.Show("Preset [" + existing._name + "] already exist!");
					}
					else if (MessageBox.Show("Replace old preset [" + existing._name + "]?", "Warning", MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						// Fields are copied into the existing object so its list position and
						// identity stay the same; the name and file origin are kept, and it is
						// marked unsaved so the new values reach its file.
						existing._dx_api = bench_params._dx_api;
						existing._resolution._res_height = bench_params._resolution._res_height;
						existing._resolution._res_width = bench_params._resolution._res_width;
						existing._resolution._res_index = bench_params._resolution._res_index;
						existing._quality = bench_params._quality;
						existing._texture_filtering = bench_params._texture_filtering;
						existing._physx = bench_params._physx;
						existing._tesselation = bench_params._tesselation;
						existing._ssaa = bench_params._ssaa;
						existing._blur_level = bench_params._blur_level;
						existing._vsync = bench_params._vsync;
						existing._scene = bench_params._scene;
						existing._runs = bench_params._runs;
						existing._saved = false;
						// SelectedIndex may already equal index, and then no change event fires,
						// so the controls are refreshed explicitly.
						this.lbPresets.SelectedIndex = index;
						this.update_selected_preset();
					}
				}
			}
		}

		private void btnSavePreset_Click(object sender, EventArgs e)
		{
			bench_params bench_params = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
			this.saveFileDialog.FileName = bench_params._name + ".mbcfg";
			this.saveFileDialog.Filter = "Metro Redux benchmark|*.mbcfg|All Files|*.*";
			// Only an unsaved preset opens the dialog; a cancelled dialog or a failed save leaves
			// the button state as it was.
			if (!bench_params._saved && this.saveFileDialog.ShowDialog() == DialogResult.OK && bench_params.save(this.saveFileDialog.FileName))
			{
				this.update_params_access();
			}
		}

		private void btnDeletePreset_Click(object sender, EventArgs e)
		{
			// After deleting, selection moves to the previous item, or stays at 0 for the first
			// item. It becomes -1 once the list is empty, and the buttons follow the list.
			int previous_index = (this.lbPresets.SelectedIndex != 0) ? this.lbPresets.SelectedIndex - 1 : 0;
			this.lbPresets.Items.Remove(this.lbPresets.SelectedItem);
			this.lbPresets.SelectedIndex = (this.lbPresets.Items.Count != 0) ? previous_index : -1;
			this.update_params_access();
		}

		/// <summary>
		/// Fills the API, resolution and scene lists, restores the check boxes and, with "Load last
		/// presets on start" on, opens the presets that the last exit remembered.
		/// </summary>
		private void benchmark_window_Load(object sender, EventArgs e)
		{
			// Positions 0 and 1 of this list are the _dx_api values; only position 1 allows
			// tesselation.
			this.cbDirectX.Items.AddRange(new object[] { "DX10", "DX11" });
			// Candidate sizes as width and height pairs, offered in this order.
			ushort[,] resolutions = new ushort[,] { { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 1024 }, { 1600, 900 }, { 1920, 1080 }, { 2560, 1440 }, { 3840, 2160 } };
			Rectangle screen = Screen.PrimaryScreen.Bounds;
			for (int i = 0; i < resolutions.GetLength(0); i++)
			{
				// Only what fits the primary screen is offered, each entry indexed by its position.
				if (resolutions[i, 0] <= screen.Width && resolutions[i, 1] <= screen.Height)
				{
					// The stored index equals the item's position, which
					// check_supported_api_and_resolutions and update_selected_preset rely on.
					this.cbResolution.Items.Add(new resolution_params(resolutions[i, 0], resolutions[i, 1], (uint)this.cbResolution.Items.Count));
				}
			}
			this.cbScene.Items.AddRange(new object[] { "Scene 1", "Scene 2" });
			// The same key that the check box handlers and FormClosing write to.
			string key = "HKEY_CURRENT_USER\\Software\\nortaTro\\Metro Redux\\Benchmark";
			// Registry.GetValue returns null when the key is missing, and Convert.ToBoolean turns
			// null into false. Setting Checked to true fires the check box handler, which copies
			// the value into _load_last_preset and writes it back, so the test below sees it.
			this.chkLoadLast.Checked = Convert.ToBoolean(Registry.GetValue(key, "LoadLast", false));
			this.chkSaveOnExit.Checked = Convert.ToBoolean(Registry.GetValue(key, "AutoSaveChanges", false));
			// FormClosing writes this value as a string array; a missing value or one of another
			// type gives null here.
			string[] file_names = Registry.GetValue(key, "Presets", null) as string[];
			if (this._load_last_preset && file_names != null)
			{
				// Each file is opened as btnOpenPreset_Click opens it; a file that is gone is skipped.
				foreach (string file_name in file_names)
				{
					bench_params bench_params = new bench_params(Path.GetFileName(file_name), 0, 0, 0, 0u, 0, 0, 0, 0, 0, 0, 0, 0, 3);
					if (bench_params.load(file_name))
					{
						this.check_supported_api_and_resolutions(bench_params);
						this.lbPresets.Items.Add(bench_params);
					}
				}
				if (this.lbPresets.Items.Count > 0)
				{
					// Selecting the first preset fills the controls through the selection handler.
					this.lbPresets.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Collects the file name of each preset that is already saved or gets saved now, and
		/// stores the list for the next start. A changed preset is written to its own file without
		/// asking when save-on-exit is on and it has a file name; otherwise a save dialog is shown.
		/// A cancelled dialog or a failed save leaves that preset out of the list, and closing
		/// continues either way.
		/// </summary>
		private void benchmark_window_FormClosing(object sender, FormClosingEventArgs e)
		{
			string[] file_names = new string[0];
			for (int i = 0; i < this.lbPresets.Items.Count; i++)
			{
				bench_params bench_params = (bench_params)this.lbPresets.Items[i];
				if (!bench_params._saved)
				{
					if (this._save_changes_on_exit && bench_params.file_name() != "")
					{
						if (!bench_params.save(bench_params.file_name()))
						{
							continue;
						}
					}
					else
					{
						this.saveFileDialog.FileName = bench_params._name + ".mbcfg";
						this.saveFileDialog.Filter = "Metro Redux benchmark|*.mbcfg|All Files|*.*";
						if (this.saveFileDialog.ShowDialog() != DialogResult.OK || !bench_params.save(this.saveFileDialog.FileName))
						{
							continue;
						}
					}
				}
				Array.Resize(ref file_names, file_names.Length + 1);
				file_names[file_names.Length - 1] = bench_params.file_name();
			}
			// An empty array is stored as well, so the next start remembers no presets.
			Registry.SetValue("HKEY_CURRENT_USER\\Software\\nortaTro\\Metro Redux\\Benchmark", "Presets", file_names);
		}

		/// <summary>
		/// Pattern shared by the parameter handlers: nothing happens without a selected preset, and
		/// the preset is written and marked unsaved only when the control differs from it, so
		/// programmatic updates with equal values change nothing.
		/// </summary>
		private void cbDirectX_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lbPresets.SelectedIndex >= 0)
			{
				bench_params bench_params = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
				if (bench_params._dx_api != (ushort)this.cbDirectX.SelectedIndex)
				{
					bench_params._dx_api = (ushort)this.cbDirectX.SelectedIndex;
					if (this.cbDirectX.SelectedIndex >= 1)
					{
						this.cbTesselation.Enabled = true;
					}
					else
					{
						// Leaving index 1 resets tesselation to Off. That fires the tesselation
						// handler, which stores 0 in the preset.
						this.cbTesselation.SelectedIndex = 0;
						this.cbTesselation.Enabled = false;
					}
					this.mark_preset_unsaved(Convert.ToUInt32(this.lbPresets.SelectedIndex));
				}
			}
		}

		private void cbResolution_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lbPresets.SelectedIndex >= 0)
			{
				bench_params preset = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
				// All three parts are compared and copied, so the preset's index stays tied to its
				// position in the resolution list.
				resolution_params selected = (resolution_params)this.cbResolution.Items[this.cbResolution.SelectedIndex];
				if (preset._resolution._res_width != selected._res_width || preset._resolution._res_height != selected._res_height || preset._resolution._res_index != selected._res_index)
				{
					preset._resolution._res_width = selected._res_width;
					preset._resolution._res_height = selected._res_height;
					preset._resolution._res_index = selected._res_index;
					// Reassigning the same object makes the list box refresh that entry's text.
					this.lbPresets.Items[this.lbPresets.SelectedIndex] = preset;
					this.mark_preset_unsaved(Convert.ToUInt32(this.lbPresets.SelectedIndex));
				}
			}
		}

		private void cbQuality_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lbPresets.SelectedIndex >= 0)
			{
				this.update_quality_descriptions();
				if (((bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex])._quality != (ushort)this.cbQuality.SelectedIndex)
				{
					((bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex])._quality = (ushort)this.cbQuality.SelectedIndex;
					this.mark_preset_unsaved(Convert.ToUInt32(this.lbPresets.SelectedIndex));
				}
			}
		}

		private void cbTextureFiltering_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lbPresets.SelectedIndex >= 0)
			{
				bench_params bench_params = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
				if (bench_params._texture_filtering != (ushort)this.cbTextureFiltering.SelectedIndex)
				{
					bench_params._texture_filtering = (ushort)this.cbTextureFiltering.SelectedIndex;
					this.mark_preset_unsaved(Convert.ToUInt32(this.lbPresets.SelectedIndex));
				}
			}
		}

		private void cbScene_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lbPresets.SelectedIndex >= 0)
			{
				bench_params bench_params = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
				if (bench_params._scene != (ushort)this.cbScene.SelectedIndex)
				{
					bench_params._scene = (ushort)this.cbScene.SelectedIndex;
					this.mark_preset_unsaved(Convert.ToUInt32(this.lbPresets.SelectedIndex));
				}
			}
		}

		private void lbPresets_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.update_selected_preset();
		}

		private void chkLoadLast_CheckedChanged(object sender, EventArgs e)
		{
			// Persisted immediately. The field is read only while the form loads, so a change
			// takes effect at the next start.
			this._load_last_preset = this.chkLoadLast.Checked;
			Registry.SetValue("HKEY_CURRENT_USER\\Software\\nortaTro\\Metro Redux\\Benchmark", "LoadLast", this._load_last_preset);
		}

		private void chkSaveOnExit_CheckedChanged(object sender, EventArgs e)
		{
			// The field is read only when the form closes.
			this._save_changes_on_exit = this.chkSaveOnExit.Checked;
			Registry.SetValue("HKEY_CURRENT_USER\\Software\\nortaTro\\Metro Redux\\Benchmark", "AutoSaveChanges", this._save_changes_on_exit);
		}

		private void numRuns_ValueChanged(object sender, EventArgs e)
		{
			if (this.lbPresets.SelectedIndex >= 0)
			{
				bench_params preset = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
				// The spinner holds a whole value from 1 to 99, which fits a ushort.
				if (preset._runs != Convert.ToUInt16(this.numRuns.Value))
				{
					preset._runs = Convert.ToUInt16(this.numRuns.Value);
					this.mark_preset_unsaved(Convert.ToUInt32(this.lbPresets.SelectedIndex));
				}
			}
		}

		private void cbPhysX_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lbPresets.SelectedIndex >= 0)
			{
				// Any index other than 0 stores 1, matching how update_selected_preset shows the
				// value.
				ushort physx = (ushort)((this.cbPhysX.SelectedIndex == 0) ? 0 : 1);
				bench_params preset = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
				if (preset._physx != physx)
				{
					preset._physx = physx;
					this.mark_preset_unsaved(Convert.ToUInt32(this.lbPresets.SelectedIndex));
				}
			}
		}

		private void cbMotionBlur_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lbPresets.SelectedIndex >= 0)
			{
				// Motion blur is also stored as 0 or 1, with the preset field compared as a byte.
				byte blur_level = (byte)((this.cbMotionBlur.SelectedIndex == 0) ? 0 : 1);
				bench_params preset = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
				if ((byte)preset._blur_level != blur_level)
				{
					preset._blur_level = blur_level;
					this.mark_preset_unsaved(Convert.ToUInt32(this.lbPresets.SelectedIndex));
				}
			}
		}

		private void cbSSAA_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lbPresets.SelectedIndex >= 0)
			{
				bench_params bench_params = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
				if (bench_params._ssaa != (ushort)this.cbSSAA.SelectedIndex)
				{
					bench_params._ssaa = (ushort)this.cbSSAA.SelectedIndex;
					this.mark_preset_unsaved(Convert.ToUInt32(this.lbPresets.SelectedIndex));
				}
			}
		}

		private void cbTesselation_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lbPresets.SelectedIndex >= 0)
			{
				bench_params bench_params = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
				if (bench_params._tesselation != (ushort)this.cbTesselation.SelectedIndex)
				{
					bench_params._tesselation = (ushort)this.cbTesselation.SelectedIndex;
					this.mark_preset_unsaved(Convert.ToUInt32(this.lbPresets.SelectedIndex));
				}
			}
		}

		private void btnRunSelected_Click(object sender, EventArgs e)
		{
			// Runs only the selected preset, without the confirmation that Run All asks for.
			this.run_benchmark_list(true);
		}

		private void cbVSync_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lbPresets.SelectedIndex >= 0)
			{
				bench_params bench_params = (bench_params)this.lbPresets.Items[this.lbPresets.SelectedIndex];
				if (bench_params._vsync != (ushort)this.cbVSync.SelectedIndex)
				{
					bench_params._vsync = (ushort)this.cbVSync.SelectedIndex;
					this.mark_preset_unsaved(Convert.ToUInt32(this.lbPresets.SelectedIndex));
				}
			}
		}
	}
}
