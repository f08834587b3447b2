// Stand-in for the Unity engine: text assets, loading clips from the Resources folder, saved preferences and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}

	public static class Resources
	{
		/// <summary>
		/// An AudioClip comes from "path.wav" in the Resources folder beside the build, its length read
		/// from the WAV header; anything not found is null.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
			if (systemTypeInstance != typeof(AudioClip) || !File.Exists(file))
			{
				return null;
			}
			using BinaryReader reader = new BinaryReader(File.OpenRead(file));
			reader.ReadBytes(12);
			int byteRate = 0;
			while (reader.BaseStream.Position < reader.BaseStream.Length)
			{
				string chunk = new string(reader.ReadChars(4));
				int size = reader.ReadInt32();
				if (chunk == "data")
				{
					return new AudioClip(Path.GetFileName(path), (float)size / byteRate);
				}
				byte[] body = reader.ReadBytes(size);
				if (chunk == "fmt ")
				{
					byteRate = BitConverter.ToInt32(body, 8);
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Keeps its values in a file, so they last across runs; a key never set reads 0.
	/// </summary>
	public static class PlayerPrefs
	{
		static string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PlayerPrefs");
		static Dictionary<string, string> values;

		/// <summary>
		/// Where the file lives; the host or a test may point it elsewhere.
		/// </summary>
		public static string Folder
		{
			get => folder;
			set
			{
				folder = value;
				values = null;
			}
		}

		static string FilePath => Path.Combine(folder, "prefs.txt");

		static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
			? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(l => l[0], l => l[1])
			: new Dictionary<string, string>();

		static void Set(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(folder);
			File.WriteAllLines(FilePath, Values.Select(v => v.Key + "\t" + v.Value));
		}

		static string Get(string key) => Values.TryGetValue(key, out string v) ? v : "0";

		public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

		public static int GetInt(string key) => int.Parse(Get(key), CultureInfo.InvariantCulture);

		public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));

		public static float GetFloat(string key) => float.Parse(Get(key), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Writes to standard error, so standard output stays the screen.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}
}
