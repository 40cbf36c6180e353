/*
 * Holds one named benchmark preset (API, resolution, quality options, scene and run count) and
 * stores it as a flat XML file. save writes each field as a child element of a bench root and
 * remembers the path. load reads the same elements back by tag name, uses defaults for any that
 * are absent, and takes the preset name from the file name rather than from the XML. Both mark the
 * preset as saved, and file_name then returns the path.
 */
using System;
using System.Xml;
using System.IO;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace uBenchmark
{
	/// <summary>
	/// Groups a width and height with a separate index; the index is stored and saved
	/// independently, and nothing here checks that it agrees with the dimensions.
	/// </summary>
	public class resolution_params
	{
		public ushort 			_res_width;
		public ushort 			_res_height;

		public uint				_res_index;

		public resolution_params(ushort res_width,
								 ushort res_height,
								 uint	res_index)
		{
			_res_width	= res_width;
			_res_height	= res_height;
			_res_index	= res_index;
		}

		public override string ToString()
		{
			// For example, width 1920 and height 1080 give "1920x1080", which is how the
			// resolution is displayed.
			return _res_width + "x" + _res_height;
		}
	};

	public class bench_params : IDisposable
	{
		public string			_name;

		public ushort			_dx_api;

		/// <summary>
		/// Only the reference is readonly; its fields are public and load overwrites them in place,
		/// so anyone holding this object sees the loaded values.
		/// </summary>
		public readonly resolution_params	_resolution;

		public ushort			_quality;
		public ushort			_texture_filtering;
		public ushort			_ssaa;
		public ushort			_tesselation;
		public ushort			_physx;
		public ushort			_blur_level;
		public ushort			_vsync;

		/// <summary>
		/// False after construction, true once save or load has run to completion.
		/// </summary>
		public bool				_saved;

		public ushort			_scene;
		public ushort			_runs;

		/// <summary>
		/// Empty until save or load succeeds, after which it holds the exact path passed in.
		/// </summary>
		private string			_file_name;

	public	bench_params(string 			name,
						 ushort				dx_api,
						 ushort 			res_w,
						 ushort	 			res_h,
						 uint				res_idx,
						 ushort				quality,
						 ushort				texture_filtering,
						 ushort				ssaa,
						 ushort				tesselation,
						 ushort				physx,
						 ushort				blur_level,
						 ushort				vsync,
						 ushort				scene,
						 ushort				runs)
	{
		_name						= name;

		_dx_api						= dx_api;
		_resolution					= new resolution_params(res_w, res_h, res_idx);

		_quality					= quality;
		_texture_filtering			= texture_filtering;
			_ssaa = ssaa;
			_tesselation			= tesselation;
		_physx						= physx;
		_blur_level					= blur_level;
		_vsync						= vsync;

		_saved						= false;

		_scene						= scene;
		_runs						= runs;

		// Name and settings live only in memory until save is called.
		_file_name					= "";
	}

	public bool save(string name)
	{
		XmlDocument doc = new XmlDocument();
		// The ver attribute is written but load never reads it.
		doc.LoadXml("<bench ver='0'></bench>");

		// Each pair appends an element and then fills LastChild, which is the element just added,
		// with the value as text. Element order does not matter to load, which looks elements up
		// by tag name.
		doc.DocumentElement.AppendChild(doc.CreateElement( "dx_api" ));
		doc.DocumentElement.LastChild.AppendChild(doc.CreateTextNode( Convert.ToString (_dx_api)));

		doc.DocumentElement.AppendChild(doc.CreateElement( "res_w" ));
		doc.DocumentElement.LastChild.AppendChild(doc.CreateTextNode( Convert.ToString (_resolution._res_width)));

		doc.DocumentElement.AppendChild(doc.CreateElement( "res_h" ));
		doc.DocumentElement.LastChild.AppendChild(doc.CreateTextNode( Convert.ToString (_resolution._res_height)));

		doc.DocumentElement.AppendChild(doc.CreateElement( "res_idx" ));
		doc.DocumentElement.LastChild.AppendChild(doc.CreateTextNode( Convert.ToString (_resolution._res_index)));

		doc.DocumentElement.AppendChild(doc.CreateElement( "quality" ));
		doc.DocumentElement.LastChild.AppendChild(doc.CreateTextNode( Convert.ToString (_quality) ));

		doc.DocumentElement.AppendChild(doc.CreateElement( "texture_filtering" ));
		doc.DocumentElement.LastChild.AppendChild(doc.CreateTextNode( Convert.ToString (_texture_filtering) ));

		doc.DocumentElement.AppendChild(doc.CreateElement( "physx" ));
		doc.DocumentElement.LastChild.AppendChild(doc.CreateTextNode( Convert.ToString (_physx) ));

		doc.DocumentElement.AppendChild(doc.CreateElement( "tesselation" ));
		doc.DocumentElement.LastChild.AppendChild(doc.CreateTextNode( Convert.ToString (_tesselation) ));

		doc.DocumentElement.AppendChild(doc.CreateElement( "ssaa" ));
		doc.DocumentElement.LastChild.AppendChild(doc.CreateTextNode( Convert.ToString (_ssaa) ));

		doc.DocumentElement.AppendChild(doc.CreateElement( "blur_level" ));
		doc.DocumentElement.LastChild.AppendChild(doc.CreateTextNode( Convert.ToString (_blur_level) ));

		doc.DocumentElement.AppendChild(doc.CreateElement( "vsync" ));
		doc.DocumentElement.LastChild.AppendChild(doc.CreateTextNode( Convert.ToString (_vsync) ));

		doc.DocumentElement.AppendChild(doc.CreateElement( "scene" ));
		doc.DocumentElement.LastChild.AppendChild(doc.CreateTextNode( Convert.ToString (_scene) ));

		doc.DocumentElement.AppendChild(doc.CreateElement( "runs" ));
		doc.DocumentElement.LastChild.AppendChild(doc.CreateTextNode( Convert.ToString (_runs) ));

		// Errors from Save (bad path, no access) propagate as exceptions, leaving _saved and
		// _file_name untouched; otherwise the method returns true.
		doc.Save(name);

		_saved = true;
		_file_name = name;

		return true;
	}

	private void bpd()
	{
	}

		public bool load(string name)
		{
			XmlDocument doc = new XmlDocument();
				// A missing file returns false with every field unchanged, but malformed XML makes
				// Load throw instead.
				if (!File.Exists(name))
				{
					return false;
				}
				doc.Load( name );

		// Each field follows the same rule: if a matching element exists anywhere under the root,
		// the first one's text is parsed, otherwise a default is used. Non-numeric or out-of-range
		// text throws, and any fields assigned before that point keep their new values.
		_dx_api						= (doc.DocumentElement.GetElementsByTagName("dx_api").Count>0)?Convert.ToUInt16 (doc.DocumentElement.GetElementsByTagName("dx_api").Item(0).InnerText):((ushort)0);

		_resolution._res_index		= (doc.DocumentElement.GetElementsByTagName("res_idx").Count>0)?Convert.ToUInt32 (doc.DocumentElement.GetElementsByTagName("res_idx").Item(0).InnerText):((uint)0);
		// Missing width and height default to 1280 and 1024, while a missing index defaults to 0.
		_resolution._res_width		= (doc.DocumentElement.GetElementsByTagName("res_w").Count>0)?Convert.ToUInt16 (doc.DocumentElement.GetElementsByTagName("res_w").Item(0).InnerText):((ushort)1280);
		_resolution._res_height		= (doc.DocumentElement.GetElementsByTagName("res_h").Count>0)?Convert.ToUInt16 (doc.DocumentElement.GetElementsByTagName("res_h").Item(0).InnerText):((ushort)1024);

		_quality					= (doc.DocumentElement.GetElementsByTagName("quality").Count>0)?Convert.ToUInt16 (doc.DocumentElement.GetElementsByTagName("quality").Item(0).InnerText):((ushort)0);
		_texture_filtering			= (doc.DocumentElement.GetElementsByTagName("texture_filtering").Count>0)?Convert.ToUInt16 (doc.DocumentElement.GetElementsByTagName("texture_filtering").Item(0).InnerText):((ushort)0);
		_physx						= (doc.DocumentElement.GetElementsByTagName("physx").Count>0)?Convert.ToUInt16 (doc.DocumentElement.GetElementsByTagName("physx").Item(0).InnerText):((ushort)0);
		_tesselation				= (doc.DocumentElement.GetElementsByTagName("tesselation").Count>0)?Convert.ToUInt16 (doc.DocumentElement.GetElementsByTagName("tesselation").Item(0).InnerText):((ushort)0);
		_ssaa						= (doc.DocumentElement.GetElementsByTagName("ssaa").Count>0)?Convert.ToUInt16 (doc.DocumentElement.GetElementsByTagName("ssaa").Item(0).InnerText):((ushort)0);
		_blur_level					= (doc.DocumentElement.GetElementsByTagName("blur_level").Count>0)?Convert.ToUInt16 (doc.DocumentElement.GetElementsByTagName("blur_level").Item(0).InnerText):((ushort)0);
		_vsync						= (doc.DocumentElement.GetElementsByTagName("vsync").Count>0)?Convert.ToUInt16 (doc.DocumentElement.GetElementsByTagName("vsync").Item(0).InnerText):((ushort)0);

		_scene						= (doc.DocumentElement.GetElementsByTagName("scene").Count>0)?Convert.ToUInt16 (doc.DocumentElement.GetElementsByTagName("scene").Item(0).InnerText):((ushort)0);
		// Runs defaults to 3 rather than 0, so a file without this element still yields a usable
		// run count.
		_runs						= (doc.DocumentElement.GetElementsByTagName("runs").Count>0)?Convert.ToUInt16 (doc.DocumentElement.GetElementsByTagName("runs").Item(0).InnerText):((ushort)3);

		char[] delim = new char[2];
				delim[0] = '.';
				delim[1] = '\u0001';

				// The preset name comes from the file name: everything before the first '.' or the
				// second delimiter character, so "high.xml" gives "high", "a.b.xml" gives "a", and
				// ".xml" gives an empty name. Split always returns at least one element, so the
				// check below always passes.
				string[] tokens = Path.GetFileName(name).Split(delim);

				if (tokens.Length > 0)
				{
					_name = tokens[0];
				}


		// The in-memory values now match the file, so the preset is treated as saved.
		_saved = true;
		_file_name = name;

		return true;
	}


	public override string ToString()
	{
		return _name;
	}

	public string file_name()
	{
		return _file_name;
	}

	/// <summary>
	/// Returns 1 when equal and 0 otherwise, not a bool. _res_index, _saved and the file name are
	/// left out of the comparison, so two presets that differ only in those fields count as equal.
	/// </summary>
	public int op_Equality(bench_params bp)
	{
		// Passing null throws, because bp's fields are read directly.
		return (_name == bp._name && _dx_api == bp._dx_api && _resolution._res_height == bp._resolution._res_height && _resolution._res_width == bp._resolution._res_width
				&& _quality == bp._quality && _texture_filtering == bp._texture_filtering && _tesselation == bp._tesselation && _ssaa == bp._ssaa && _blur_level == bp._blur_level && _vsync == bp._vsync
				&& _physx == bp._physx && _scene == bp._scene && _runs == bp._runs) ? 1 : 0;
	}

	/// <summary>
	/// No resources are held, so disposing does nothing beyond suppressing finalization.
	/// </summary>
	protected virtual void Dispose(Boolean disposing)
		{
			return;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			return;
		}

	};



}
