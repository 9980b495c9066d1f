// GoKit: a working replacement for the GoKit tween library, written from this project's calls
// (Go.addTween/removeTween, GoTween, GoTweenConfig, GoTweenFlow, GoTweenChain). Not GoKit's source.
// Tweens advance by Time.deltaTime, driven by a hidden GameObject's MonoBehaviour that Go makes on demand.
// State: a forward run that reaches its end leaves the tween Paused at the end (Complete and removed when
// autoRemoveOnComplete); a backward run that reaches the start, complete() and destroy() leave it Complete.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum GoEaseType {
	Linear, SineIn, SineOut, SineInOut, CubicIn, ExpoIn, BackOut, BounceInOut
}
public enum GoLoopType { RestartFromBeginning, PingPong }
public enum GoTweenState { Running, Paused, Complete }

public static class GoEasing {
	const float PI = (float)Math.PI, C1 = 1.70158f, C3 = C1 + 1f;
	static float Pow(float a, float b) { return (float)Math.Pow(a, b); }
	static float BounceOut(float t) {
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d) return n * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d; return n * t * t + 0.984375f;
	}
	static float PIn(float t, float p) { return Pow(t, p); }
	public static float Ease(GoEaseType e, float t) {
		if (t <= 0f) return 0f;
		if (t >= 1f) return 1f;
		switch (e) {
			case GoEaseType.SineIn: return 1f - (float)Math.Cos(t * PI / 2f);
			case GoEaseType.SineOut: return (float)Math.Sin(t * PI / 2f);
			case GoEaseType.SineInOut: return -((float)Math.Cos(PI * t) - 1f) / 2f;
			case GoEaseType.CubicIn: return PIn(t, 3);
			case GoEaseType.ExpoIn: return Pow(2f, 10f * t - 10f);
			case GoEaseType.BackOut: return 1f + C3 * Pow(t - 1f, 3f) + C1 * Pow(t - 1f, 2f);
			case GoEaseType.BounceInOut: return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) / 2f : (1f + BounceOut(2f * t - 1f)) / 2f;
			default: return t;
		}
	}
}

// one named public property or field of the target, tweened from the value read when the tween first runs
public abstract class AbstractTweenProperty {
	internal GoEaseType? easeType;
	internal string name;
	internal object target;
	MemberInfo member;
	public AbstractTweenProperty setEaseType(GoEaseType e) { easeType = e; return this; }
	internal object Get() { return member is PropertyInfo p ? p.GetValue(target, null) : ((FieldInfo)member).GetValue(target); }
	internal void Set(object v) { if (member is PropertyInfo p) p.SetValue(target, v, null); else ((FieldInfo)member).SetValue(target, v); }
	internal void Bind(object t) {
		target = t;
		var ty = t.GetType();
		member = (MemberInfo)ty.GetProperty(name, BindingFlags.Public | BindingFlags.Instance) ?? ty.GetField(name, BindingFlags.Public | BindingFlags.Instance);
		if (member == null) throw new ArgumentException("GoKit: " + ty.Name + " has no public property or field '" + name + "'");
	}
	internal abstract void Capture();
	internal abstract void Apply(float eased, bool atEnd);
}

public class GoTweenProperty<T> : AbstractTweenProperty {
	readonly T value; readonly bool relative; readonly Func<T, T, T> add; readonly Func<T, T, float, T> lerp;
	T from, to;
	internal GoTweenProperty(string name, T value, bool relative, Func<T, T, T> add, Func<T, T, float, T> lerp) {
		this.name = name; this.value = value; this.relative = relative; this.add = add; this.lerp = lerp;
	}
	internal override void Capture() { from = (T)Get(); to = relative && add != null ? add(from, value) : value; }
	internal override void Apply(float eased, bool atEnd) { Set(lerp == null ? (atEnd ? to : from) : lerp(from, to, eased)); }
}

public class GoTweenConfig {
	internal readonly List<AbstractTweenProperty> props = new List<AbstractTweenProperty>();
	internal GoEaseType easeType = GoEaseType.Linear;
	internal int iterations = 1;
	internal GoLoopType loopType = GoLoopType.RestartFromBeginning;
	GoTweenConfig add(AbstractTweenProperty p) { props.Add(p); return this; }
	public GoTweenConfig vector2Prop(string name, Vector2 v, bool isRelative = false) {
		return add(new GoTweenProperty<Vector2>(name, v, isRelative, (a, b) => new Vector2(a.x + b.x, a.y + b.y),
			(a, b, t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t)));
	}
	public GoTweenConfig vector3Prop(string name, Vector3 v, bool isRelative = false) {
		return add(new GoTweenProperty<Vector3>(name, v, isRelative, (a, b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z),
			(a, b, t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t)));
	}
	public GoTweenConfig colorProp(string name, Color c, bool isRelative = false) {
		return add(new GoTweenProperty<Color>(name, c, isRelative, (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a),
			(a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t)));
	}
	public GoTweenConfig boolProp(string name, bool v) { return add(new GoTweenProperty<bool>(name, v, false, null, null)); }
	public GoTweenConfig setEaseType(GoEaseType e) { easeType = e; return this; }
	public GoTweenConfig setIterations(int n, GoLoopType loop = GoLoopType.RestartFromBeginning) { iterations = n; loopType = loop; return this; }
}

public abstract class AbstractGoTween {
	public GoTweenState state = GoTweenState.Paused;
	public float timeScale = 1f;
	public bool autoRemoveOnComplete;
	internal Action<AbstractGoTween> onComplete;
	internal bool started, reversed, destroyed, atForwardEnd;
	internal float elapsed;
	bool inHandler;
	internal abstract float totalDuration { get; }
	internal abstract void Start();				// read start values (collections: lazily, per child)
	internal abstract void ApplyAt(float time);	// set the target values for this time in [0, totalDuration]
	internal virtual void StartAndJumpToEnd() { Start(); ApplyAt(totalDuration); }

	public void setOnCompleteHandler(Action<AbstractGoTween> handler) { onComplete = handler; }
	public void play() { if (reversed) playBackwards(); else playForward(); }
	public void playForward() {
		if (destroyed) return;
		if (atForwardEnd || (elapsed >= totalDuration && !reversed)) elapsed = 0f;
		reversed = false; atForwardEnd = false; state = GoTweenState.Running; Go.register(this);
	}
	public void playBackwards() {
		if (destroyed) return;
		if (!started) { StartAndJumpToEnd(); elapsed = totalDuration; }
		else if (elapsed <= 0f) { elapsed = totalDuration; ApplyAt(elapsed); }
		reversed = true; atForwardEnd = false; state = GoTweenState.Running; Go.register(this);
	}
	public void pause() { if (!destroyed && state == GoTweenState.Running) state = GoTweenState.Paused; }
	public void rewind() { elapsed = 0f; atForwardEnd = false; if (started) ApplyAt(0f); }
	/// <summary>
	/// The skipDelay argument is ignored; this stub has no tween delays at all, while GoKit's
	/// restart uses it to decide whether a configured delay is skipped.
	/// </summary>
	public void restart(bool skipDelay = true) { if (destroyed) return; rewind(); reversed = false; state = GoTweenState.Running; Go.register(this); }
	public void complete() {
		if (destroyed) return;
		bool already = atForwardEnd;
		if (!started) Start();
		elapsed = float.IsInfinity(totalDuration) ? 0f : totalDuration;
		ApplyAt(elapsed);
		reversed = false; atForwardEnd = true; state = GoTweenState.Complete;
		if (autoRemoveOnComplete) Go.removeTween(this);
		if (!already) Fire();
	}
	public void destroy() { destroyed = true; state = GoTweenState.Complete; Go.removeTween(this); }

	void Fire() {
		if (inHandler || onComplete == null) return;
		inHandler = true;
		try { onComplete(this); } finally { inHandler = false; }
	}
	internal void Tick(float dt) {
		if (destroyed || state != GoTweenState.Running) return;
		if (!started) Start();
		float total = totalDuration, step = dt * timeScale;
		if (!reversed) {
			elapsed += step;
			if (elapsed < total) { ApplyAt(elapsed); return; }
			elapsed = total; ApplyAt(total); atForwardEnd = true;
			if (autoRemoveOnComplete) { state = GoTweenState.Complete; Go.removeTween(this); }
			else state = GoTweenState.Paused;
		} else {
			elapsed -= step;
			if (elapsed > 0f) { ApplyAt(elapsed); return; }
			elapsed = 0f; ApplyAt(0f); state = GoTweenState.Complete;
			if (autoRemoveOnComplete) Go.removeTween(this);
		}
		Fire();
	}
}

public class GoTween : AbstractGoTween {
	internal readonly object target;
	internal readonly float duration;
	readonly GoTweenConfig config;
	float lastApplied = -1f;
	public GoTween(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null) {
		this.target = target; this.duration = duration; this.config = config; this.onComplete = onComplete;
		foreach (var p in config.props) p.Bind(target);
	}
	internal IEnumerable<AbstractTweenProperty> properties { get { return config.props; } }
	internal override float totalDuration { get { return config.iterations < 0 ? float.PositiveInfinity : duration * Math.Max(1, config.iterations); } }
	internal override void Start() { started = true; lastApplied = -1f; foreach (var p in config.props) p.Capture(); }
	internal override void ApplyAt(float time) {
		if (!started) return;
		float pos;
		if (duration <= 0f) pos = 1f;
		else {
			int n = config.iterations < 0 ? int.MaxValue : Math.Max(1, config.iterations);
			int k = (int)Math.Min(Math.Floor(time / duration), n - 1);
			float local = Math.Min(duration, time - k * duration);
			if (config.loopType == GoLoopType.PingPong && (k & 1) == 1) local = duration - local;
			pos = local / duration;
		}
		lastApplied = time;
		foreach (var p in config.props) p.Apply(GoEasing.Ease(p.easeType ?? config.easeType, pos), pos >= 1f);
	}
	// inside a collection: set only when this tween's own time moved (keeps finished tweens from fighting later ones)
	internal void ApplyLocal(float time) { if (time != lastApplied) ApplyAt(time); }
}

public abstract class AbstractGoTweenCollection : AbstractGoTween {
	internal readonly List<KeyValuePair<float, AbstractGoTween>> items = new List<KeyValuePair<float, AbstractGoTween>>();
	float duration;
	protected AbstractGoTweenCollection() { Go.register(this); }
	internal void add(float startTime, AbstractGoTween t) {
		int i = items.Count;
		while (i > 0 && items[i - 1].Key > startTime) i--;
		items.Insert(i, new KeyValuePair<float, AbstractGoTween>(startTime, t));
		duration = Math.Max(duration, startTime + t.totalDuration);
	}
	internal override float totalDuration { get { return duration; } }
	public List<AbstractTweenProperty> allTweenProperties() {
		var all = new List<AbstractTweenProperty>();
		foreach (var it in items) {
			if (it.Value is GoTween g) all.AddRange(g.properties);
			else if (it.Value is AbstractGoTweenCollection c) all.AddRange(c.allTweenProperties());
		}
		return all;
	}
	internal override void Start() { started = true; }
	internal override void StartAndJumpToEnd() {
		started = true;
		foreach (var it in items) it.Value.StartAndJumpToEnd();
	}
	internal override void ApplyAt(float time) {
		// children not yet reached go back to their start first, then the reached ones in start order
		foreach (var it in items) if (time < it.Key && it.Value.started) Local(it.Value, 0f);
		foreach (var it in items) {
			if (time < it.Key) continue;
			if (!it.Value.started) it.Value.Start();
			Local(it.Value, Math.Min(time - it.Key, it.Value.totalDuration));
		}
	}
	static void Local(AbstractGoTween t, float time) { if (t is GoTween g) g.ApplyLocal(time); else t.ApplyAt(time); }
}

public class GoTweenFlow : AbstractGoTweenCollection {
	public GoTweenFlow insert(float startTime, AbstractGoTween tween) { add(startTime, tween); return this; }
}

public class GoTweenChain : AbstractGoTweenCollection {
	public GoTweenChain append(AbstractGoTween tween) { add(totalDuration, tween); return this; }
}

public static class Go {
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();
	static GoKitDriver driver;
	public static void addTween(AbstractGoTween t) { register(t); t.play(); }
	public static void removeTween(AbstractGoTween t) { tweens.Remove(t); }
	internal static void register(AbstractGoTween t) {
		if (driver == null) {	// none yet, or destroyed with its scene: start empty
			tweens.Clear();
			driver = new GameObject("~GoKit").AddComponent<GoKitDriver>();
		}
		if (!tweens.Contains(t)) tweens.Add(t);
	}
	internal static void update(float dt) {
		foreach (var t in tweens.ToArray()) if (tweens.Contains(t)) t.Tick(dt);
	}
}

public class GoKitDriver : MonoBehaviour {
	void Update() { Go.update(Time.deltaTime); }
}
