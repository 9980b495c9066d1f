// Plain stand-in for the Unity engine (not Unity's code), written from this project's calls:
// a device stand-in for the Android bridge. It answers as a phone, not a TV: the UI mode manager reports
// the normal UI mode (1), while Configuration.UI_MODE_TYPE_TELEVISION is 4. Only the names the code asks
// are known; anything else is an error.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		static readonly Dictionary<string, object> statics = new Dictionary<string, object>
		{
			{ "com.unity3d.player.UnityPlayer.currentActivity", "android.app.Activity" },
			{ "android.content.Context.UI_MODE_SERVICE", "uimode" },
			{ "android.content.res.Configuration.UI_MODE_TYPE_NORMAL", 1 },
			{ "android.content.res.Configuration.UI_MODE_TYPE_TELEVISION", 4 },
		};
		static readonly Dictionary<string, object> calls = new Dictionary<string, object>
		{
			{ "android.app.Activity.getSystemService", "android.app.UiModeManager" },
			{ "android.app.UiModeManager.getCurrentModeType", 1 },
		};

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		static T Answer<T>(Dictionary<string, object> table, string key)
		{
			object v;
			if (!table.TryGetValue(key, out v)) throw new InvalidOperationException("Android stand-in does not know " + key);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject((string)v);
			return (T)v;
		}

		public T GetStatic<T>(string fieldName) { return Answer<T>(statics, className + "." + fieldName); }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(calls, className + "." + methodName); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
