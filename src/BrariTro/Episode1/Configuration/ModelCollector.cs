/*
 * Keeps a named list of model presets that is read from and written to XML with XmlSerializer;
 * each preset pairs a preview image with per-mesh texture paths. Load deserializes the list and
 * then walks it, so each ModelPreset loads its preview and then each of its TextureItems through
 * the same ContentManager. Loaded textures live only in memory: they are XmlIgnore'd and guarded
 * by a ContentLoaded flag, which turns repeat LoadContent calls into no-ops until Dispose clears
 * the flag. Lookups by model name or mesh id use LINQ Single, so they need exactly one match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using System.ComponentModel;
using BrariTro.TextureMenu;
using System.Drawing.Design;
using BrariTro.Episode1.Levels;

// General list definition for modelpresets
namespace BrariTro.Episode1.Configuration
{
	[XmlRoot(ElementName = "ModelCollector")]
	// See http://stackoverflow.com/questions/6505033/xmlserializer-not-deserializing-our-list-generics-object
	[XmlInclude(typeof(ModelPreset))]
	public class ModelCollector : List<ModelPreset>
	{
		/// <summary>
		/// The path is relative, so File.OpenRead and File.Open resolve it against the process's
		/// current directory.
		/// </summary>
		public const string FILENAME = @"Configuration\ModelCollector.xml";

		/// <summary>
		/// Private, so it only runs from Load right after deserializing, because XmlSerializer
		/// fills in paths and names but no textures.
		/// </summary>
		private void LoadContent(ContentManager loader, MenuManager mm)
		{
			ForEach(mp => mp.LoadContent(loader, mm));
		}

		public void SaveXML()
		{
			SaveXML(ModelCollector.FILENAME);
		}

		public ModelPreset this[string name]
		{
			get
			{
				// Single throws InvalidOperationException when no preset or more than one preset
				// has this name, so model names must be unique in the file.
				return this.Single(p => p.ModelName == name);
			}
		}

		public static ModelCollector Deserialize(String filename)
		{
			using (Stream s = File.OpenRead(filename))
			{
				XmlSerializer deserializer = new XmlSerializer(typeof(ModelCollector));
				return deserializer.Deserialize(s) as ModelCollector;
			}
		}

		/// <summary>
		/// Loads a ModelCollector from xml serialized file and initializes its content using loader.
		/// </summary>
		public static ModelCollector Load(ContentManager loader, MenuManager mm, string path = FILENAME)
		{
			var result = Deserialize(path);
			result.LoadContent(loader, mm);
			return result;
		}

		public void SaveXML(String filename)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(ModelCollector));
			// FileMode.Create truncates an existing file, so every save rewrites the whole list.
			using (Stream fs = File.Open(filename, FileMode.Create, FileAccess.Write))
			{
				serializer.Serialize(fs,this);
			}
		}
	}

	[Serializable]
	public class TextureItem : ILoadable
	{
		private String path;
		private String meshId;
		[NonSerialized]
		private Texture2D texture;
		[NonSerialized]
		private bool contentLoaded;

		[Category("Path")]
[EditorBrowsable(EditorBrowsableState.Always)]
[XmlAttribute]
		[Editor(typeof(ContentPathEditor), typeof(UITypeEditor))]
public string Path
		{
			get { return path; }
			set { path = value; }
		}

		[XmlAttribute]
		public string MeshId
		{
			get { return meshId; }
			set { meshId = value; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Texture2D Texture
		{
			get { return texture; }
			private set { texture = value; }
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool ContentLoaded
		{
			get { return contentLoaded; }
			set { contentLoaded = value; }
		}

		public void LoadContent(ContentManager loader, MenuManager mm)
		{
			// If Load throws, the empty catch leaves ContentLoaded false and Texture unchanged, so
			// a later LoadContent call tries this path again.
			if (!ContentLoaded)
			{
				try
				{
					this.Texture = loader.Load<Texture2D>(Path);
					ContentLoaded = true;
				}
				catch { }
			}
		}

		public void Dispose()
		{
			if (ContentLoaded)
			{
				// The content manager owns the texture and hands it to every load of its path.
				this.Texture = null;
				ContentLoaded = false;
			}
		}

		public override string ToString()
		{
			return string.Format("meshId={0}, path={1}", MeshId, Path);
		}
	}

	/// <summary>
	/// Holds a collection of Mesh-Texture filepaths associated to a single model.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(TextureItem))]
	public class ModelPreset : ILoadable		
	{
		[NonSerialized]
		private Texture2D preview;

		private String modelName;
		private String param;
		private String previewPath;

		private ModelPresetType presetType;
		private List<TextureItem> textures;
		[NonSerialized]
		private bool contentLoaded;

		[XmlAttribute]
		public String ModelName
		{
			get { return modelName; }
			set { modelName = value; }
		}
		[XmlElement]
		public String Param
		{
			get { return param; }
			set { param = value; }
		}
		[XmlAttribute]
		public String PreviewPath
		{
			get { return this.previewPath; }
			set { previewPath = value; }
		}

		[XmlAttribute]
		public ModelPresetType PresetType
		{
			get { return this.presetType; }
			set { this.presetType = value; }

		}

		[XmlArrayItem(ElementName = "TextureItem", Type = typeof(TextureItem))]
		public List<TextureItem> Textures
		{
			get { return this.textures; }
			set { this.textures = value; }
		}

		public ModelPreset()
		{
			Textures = new List<TextureItem>();
		}

		/// <summary>
		/// Preview image of current model
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Texture2D Preview
		{
			get { return preview; }
		}

		public TextureItem this[string meshId]
		{
			get
			{
				// Single throws when no item or more than one item carries this mesh id.
				return textures.Single(p => p.MeshId == meshId);
			}
		}

		public TextureItem this[int meshId]
		{
			get
			{
				// Indexes Textures by position, not by MeshId; a value outside 0 to Count-1 throws
				// ArgumentOutOfRangeException.
				return textures[meshId];
			}
		}

		/// <summary>
		/// Loads the preview image and all registered textures.
		/// </summary>
		public void LoadContent(ContentManager loader, MenuManager mm)
		{
			if (!ContentLoaded)
			{
				// A null, empty or whitespace-only PreviewPath leaves Preview null. This load has
				// no try, so an exception here propagates and leaves ContentLoaded false.
				if (PreviewPath != null && PreviewPath.Trim()!=String.Empty)
					preview = loader.Load<Texture2D>(PreviewPath);

				// Each TextureItem swallows its own load failure, so the preset is marked loaded
				// even when some of its textures stayed null.
				Textures.ForEach(itm => itm.LoadContent(loader, mm));
				ContentLoaded = true;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool ContentLoaded
		{
			get { return contentLoaded; }
			set { contentLoaded = value; }
		}

		public void Dispose()
		{
			if (ContentLoaded)
			{
				// The preview is only released, like the TextureItem textures, and the next
				// LoadContent loads it again.
				preview = null;

				Textures.ForEach(itm => itm.Dispose());
				ContentLoaded = false;
			}
		}

		public override string ToString()
		{
			return string.Format("ModelPreset={0}, Textures={1}", ModelName, Textures.Count);
		}
	}
}
