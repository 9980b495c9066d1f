/*
 * Keeps every save value in one static dictionary tied to the directory it was read from. Each
 * accessor calls Load, which reads the file again only when Application.persistentDataPath has
 * changed. Getters return the default when a key is missing or holds another type, setters only
 * mark the store dirty, and nothing reaches disk until Flush. A file that can't be read gives an
 * empty store with the corrupt flag set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LanvoTia {

	// The game's save store: one file under Application.persistentDataPath, loaded on first use
	// (again whenever that path changes), written by Flush(). Line 1 says whether the rest is plain
	// or AES ("LanvoTiaPrefs1 plain" / "LanvoTiaPrefs1 aes"), so loading never depends on EnableEncryption.
	// Plain body: one "type\tkey\tvalue" line per value (i, f, s; \\ \t \n \r escaped).
	// AES body: base64 of IV + AES-CBC(plain body).
	public static class PlayerPrefs {

		public const string fileName = "playerprefs.sav";
		const string header = "LanvoTiaPrefs1";
		/// <summary>
		/// A 32-byte SHA-256 hash of a fixed phrase, used as the AES-256 key for both writing and
		/// reading.
		/// </summary>
		static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("LanvoTia snail stunt racer save key"));

		static Dictionary<string, object> values;
		/// <summary>
		/// The directory values came from; a different persistentDataPath makes Load read again.
		/// </summary>
		static string loadedPath;
		/// <summary>
		/// encrypt picks the format of the next Flush; dirty means memory differs from the file;
		/// corrupt means the last load failed.
		/// </summary>
		static bool encrypt, dirty, corrupt;

		/// <summary>
		/// The getter loads first, so the flag describes the current path's file.
		/// </summary>
		public static bool wasCorrupt { get { Load(); return corrupt; } set { corrupt = value; } }

		/// <summary>
		/// The stored type must match: after SetInt("a", 3), GetFloat("a") returns its default 0.
		/// </summary>
		public static int GetInt(string k, int d = 0) { object v; return Load().TryGetValue(k, out v) && v is int ? (int)v : d; }
		public static float GetFloat(string k, float d = 0f) { object v; return Load().TryGetValue(k, out v) && v is float ? (float)v : d; }
		public static string GetString(string k, string d = "") { object v; return Load().TryGetValue(k, out v) && v is string ? (string)v : d; }
		public static void SetInt(string k, int v) { Set(k, v); }
		public static void SetFloat(string k, float v) { Set(k, v); }
		/// <summary>
		/// Null is stored as "", so Write never has to cast a null.
		/// </summary>
		public static void SetString(string k, string v) { Set(k, v ?? ""); }
		public static bool HasKey(string k) { return Load().ContainsKey(k); }
		public static void DeleteAll() { Load().Clear(); dirty = true; }

		/// <summary>
		/// Switching the format marks the store dirty, so the next Flush rewrites the file even if
		/// no value changed.
		/// </summary>
		public static void EnableEncryption(bool on) {
			if(on != encrypt) {
				encrypt = on;
				dirty = true;
			}
		}

		public static void Flush() {
			// If the path changed, Load reads the new directory and clears dirty, so nothing is
			// written this time.
			Load();
			if(!dirty) {
				return;
			}
			string path = FilePath(loadedPath);
			// An empty path means the working directory, so no folder is created.
			if(loadedPath != "") {
				Directory.CreateDirectory(loadedPath);
			}
			string body = Write();
			if(encrypt) {
				using(Aes aes = Aes.Create()) {
					aes.Key = key;
					// A fresh IV each flush is written in front of the ciphertext, which is where
					// Load reads it back.
					aes.GenerateIV();
					byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(body), aes.IV);
					byte[] all = new byte[aes.IV.Length + data.Length];
					aes.IV.CopyTo(all, 0);
					data.CopyTo(all, aes.IV.Length);
					body = Convert.ToBase64String(all);
				}
			}
			File.WriteAllText(path + ".tmp", header + (encrypt ? " aes\n" : " plain\n") + body);
			// The old file is replaced only after the full new text is on disk.
			File.Move(path + ".tmp", path, true);
			dirty = false;
		}

		static void Set(string k, object v) { Load()[k] = v; dirty = true; }

		static string FilePath(string dir) { return Path.Combine(dir, fileName); }

		static Dictionary<string, object> Load() {
			string dir = UnityEngine.Application.persistentDataPath ?? "";
			if(values != null && dir == loadedPath) {
				return values;
			}
			values = new Dictionary<string, object>();
			loadedPath = dir;
			// Each fresh load starts clean, whatever the last directory's state was.
			dirty = corrupt = false;
			string path = FilePath(dir);
			// A missing file is an empty store, not a corrupt one.
			if(!File.Exists(path)) {
				return values;
			}
			try {
				string text = File.ReadAllText(path);
				int nl = text.IndexOf('\n');
				// Text with no newline is all header with an empty body, and the header check
				// below then decides.
				string head = nl < 0 ? text : text.Substring(0, nl), body = nl < 0 ? "" : text.Substring(nl + 1);
				if(head == header + " aes") {
					byte[] all = Convert.FromBase64String(body);
					using(Aes aes = Aes.Create()) {
						aes.Key = key;
						// The first 16 bytes (one AES block) are the IV and the rest is the
						// ciphertext. A wrong key or broken padding throws and is caught below.
						body = Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16)));
					}
				}
				else if(head != header + " plain") {
					throw new InvalidDataException("bad header");
				}
				Read(body);
			}
			catch(Exception) {
				// Values read before the failure are dropped too, so a bad file never loads in
				// part.
				values.Clear();
				corrupt = true;
			}
			return values;
		}

		static void Read(string body) {
			foreach(string line in body.Split('\n')) {
				// Skips empty lines, such as the one after the final newline.
				if(line == "") {
					continue;
				}
				string[] p = line.Split('\t');
				// Tabs inside keys and values are escaped, so a valid line always has exactly
				// three fields.
				if(p.Length != 3) {
					throw new InvalidDataException("bad line");
				}
				string k = Unescape(p[1]);
				switch(p[0]) {
					case "i": values[k] = int.Parse(p[2], CultureInfo.InvariantCulture); break;
					case "f": values[k] = float.Parse(p[2], CultureInfo.InvariantCulture); break;
					case "s": values[k] = Unescape(p[2]); break;
					default: throw new InvalidDataException("bad type");
				}
			}
		}

		static string Write() {
			StringBuilder sb = new StringBuilder();
			foreach(KeyValuePair<string, object> kv in values) {
				// "R" writes enough digits for the same float to be read back.
				string v = kv.Value is int ? ((int)kv.Value).ToString(CultureInfo.InvariantCulture)
					: kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Escape((string)kv.Value);
				sb.Append(kv.Value is int ? "i" : kv.Value is float ? "f" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(v).Append('\n');
			}
			return sb.ToString();
		}

		/// <summary>
		/// Backslashes are escaped first, so the backslashes added for tabs and newlines are not
		/// doubled: a tab becomes "\t" as two characters.
		/// </summary>
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < s.Length; i++) {
				if(s[i] != '\\') {
					sb.Append(s[i]);
					continue;
				}
				// A lone backslash at the end has no letter to escape.
				if(++i == s.Length) {
					throw new InvalidDataException("bad escape");
				}
				sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i] == '\\' ? '\\' : throw new InvalidDataException("bad escape"));
			}
			return sb.ToString();
		}
	}
}
