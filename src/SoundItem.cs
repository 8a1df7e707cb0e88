/*
 * Holds one sound effect's content path and its volume, pitch and pan, which serialize as XML
 * attributes, while the loaded effect does not. LoadContent fetches the effect through a content
 * manager and marks it loaded, and Play does nothing until then.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using BrariTro.Episode1.Levels;

namespace BrariTro.TextureMenu
{
	[Serializable]
	public class SoundItem : IDisposable
	{
		[NonSerialized]
		[XmlIgnore]
		[Browsable(false)]
		Microsoft.Xna.Framework.Audio.SoundEffect Effect;

		private string _path;
		[Category("Path")]
		[XmlAttribute]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Editor(typeof(ContentPathEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string Path
		{
			get { return _path; }
			set { _path = value; }
		}

		private float _volume;
		[XmlAttribute]
		public float Volume
		{
			get { return _volume; }
			set { _volume = value; }
		}

		private float _pitch;
		[XmlAttribute]
		public float Pitch
		{
			get { return _pitch; }
			set { _pitch = value; }
		}

		private float _pan;
		[XmlAttribute]
		public float Pan
		{
			get { return _pan; }
			set { _pan = value; }
		}

		private bool _contentLoaded;
		[Browsable(false)]
		[XmlIgnore]
		public bool ContentLoaded
		{
			get { return _contentLoaded; }
			set { _contentLoaded = value; }
		}

		/// <summary>
		/// Volume defaults to 1, so an XML entry without a Volume attribute still plays at full
		/// volume; pitch and pan stay 0.
		/// </summary>
		public SoundItem()
		{
			Volume = 1f;
		}

		public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager loader)
		{
			// Path is the asset name. A failing load throws before ContentLoaded is set.
			Effect = loader.Load<Microsoft.Xna.Framework.Audio.SoundEffect>(Path);
			ContentLoaded = true;
		}

		public void Play()
		{
			if (ContentLoaded)
				Effect.Play(Volume, Pitch, Pan);
		}

		public void Dispose()
		{
			// The content manager owns the sound and hands it to every load of its path, so it is
			// only let go.
			Effect = null;
		}
	}
}
