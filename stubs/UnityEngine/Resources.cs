// Stand-in for UnityEngine's Resources and TextAsset (Unity 3.x semantics): assets read from Application.dataPath/Resources.
using System;
using System.IO;
using System.Text;

namespace UnityEngine {

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public static class Resources {
		// path has no extension: .xml or .txt gives a TextAsset, .wav an AudioClip; null when missing.
		public static Object Load(string path, Type type = null) {
			string file = Path.Combine(Application.dataPath, "Resources", path), name = Path.GetFileName(path);
			if (type != typeof(AudioClip))
				foreach (string ext in new[] { ".xml", ".txt" })
					if (File.Exists(file + ext)) return new TextAsset { name = name, text = File.ReadAllText(file + ext) };
			if (type == typeof(TextAsset) || !File.Exists(file + ".wav")) return null;
			byte[] b = File.ReadAllBytes(file + ".wav");
			int channels = 1, rate = 44100, bits = 16;
			float length = 0;
			for (int i = 12; i + 8 <= b.Length; ) {
				string id = Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "fmt ") { channels = BitConverter.ToInt16(b, i + 10); rate = BitConverter.ToInt32(b, i + 12); bits = BitConverter.ToInt16(b, i + 22); }
				if (id == "data") { length = (float)size / (rate * channels * bits / 8); break; }
				i += 8 + size + (size & 1);
			}
			return new AudioClip { name = name, length = length };
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static void UnloadUnusedAssets() { }
	}
}
