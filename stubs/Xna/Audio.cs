// Stand-in for the XNA Framework (Microsoft.Xna.Framework.Audio, .Media and .GamerServices): no sound
// device and no console keyboard. Plays are recorded, the media player keeps only its state, and the
// keyboard answers with the text SetKeyboardInput gave it, or else with its default text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Audio
{
	public class SoundEffect : IDisposable
	{
		/// <summary>
		/// Stand-in's output: the names of the sounds played, in order.
		/// </summary>
		public static readonly List<string> Played = new List<string>();

		public string Name { get; private set; }
		public bool IsDisposed { get; private set; }

		internal static SoundEffect FromWave(string path, string name)
		{
			if (!File.Exists(path))
				throw new FileNotFoundException("Sound not found", path);
			return new SoundEffect { Name = name };
		}

		public bool Play(float volume, float pitch, float pan)
		{
			if (IsDisposed)
				throw new ObjectDisposedException(Name);
			Played.Add(Name);
			return true;
		}

		public void Dispose()
		{
			IsDisposed = true;
		}
	}
}

namespace Microsoft.Xna.Framework.Media
{
	public enum MediaState { Stopped, Playing, Paused }

	public static class MediaPlayer
	{
		public static MediaState State { get; private set; }

		public static void Pause() { State = MediaState.Paused; }
		public static void Resume() { State = MediaState.Playing; }
		public static void Stop() { State = MediaState.Stopped; }
	}
}

namespace Microsoft.Xna.Framework.GamerServices
{
	public static class Guide
	{
		private class KeyboardResult : IAsyncResult
		{
			public string Text;
			public object AsyncState { get; set; }
			public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
			public bool CompletedSynchronously { get { return true; } }
			public bool IsCompleted { get { return true; } }
		}

		private static string input;

		/// <summary>
		/// Stand-in's input: the text the keyboard answers with from now on; null for its default text.
		/// </summary>
		public static void SetKeyboardInput(string text) { input = text; }

		/// <summary>
		/// The stand-in keyboard is answered at once with the text SetKeyboardInput gave it, or with
		/// defaultText while none is given, and the callback runs.
		/// </summary>
		public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description,
			string defaultText, AsyncCallback callback, object state)
		{
			KeyboardResult result = new KeyboardResult { Text = input ?? defaultText, AsyncState = state };
			if (callback != null)
				callback(result);
			return result;
		}

		public static string EndShowKeyboardInput(IAsyncResult result)
		{
			return ((KeyboardResult)result).Text;
		}
	}
}
