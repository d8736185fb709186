// Stand-in for the iTween plug-in: each call adds an iTween component to the target that runs over frames and reports by SendMessage.
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening.Core;
using static DG.Tweening.Core.TweenMath;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutExpo, easeOutBack, easeOutElastic, easeInBounce, easeOutBounce, spring }

	static GameObject cameraFade;

	Hashtable args;
	string type;      // move, rotate, scale, shake, color, value, camerafade
	string method;    // to, by, from, scale, add
	float time = 1f;
	float delay;
	float elapsed;
	EaseType easeType = EaseType.easeOutExpo;
	bool isLocal, running, finished;
	Action<float> apply;
	Func<object> updateValue;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0) {
			Debug.LogError("iTween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2) table.Add(args[i], args[i + 1]);
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", "by"); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, "rotate", "from"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", "from"); }
	public static void ShakeScale(GameObject target, Hashtable args) { Launch(target, args, "shake", "scale"); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "color", "to"); }

	public static void ValueTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		if (!args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to")) {
			Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
			return;
		}
		Launch(target, args, "value", "to");
	}

	// The fade itself is not drawn; the object only keeps the fade's timing and callbacks.
	public static GameObject CameraFadeAdd()
	{
		if (cameraFade != null) return cameraFade;
		cameraFade = new GameObject("iTween Camera Fade");
		return cameraFade;
	}

	public static void CameraFadeFrom(Hashtable args)
	{
		if (cameraFade == null) {
			Debug.LogError("iTween Error: You must first add a camera fade object with CameraFadeAdd() before attempting to use camera fading.");
			return;
		}
		Launch(cameraFade, args, "camerafade", "from");
	}

	public static void CameraFadeDestroy()
	{
		if (cameraFade != null) Destroy(cameraFade);
		cameraFade = null;
	}

	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(CleanArgs(args), type, method);
	}

	// Lower-case keys, ints and doubles as floats, as iTween does.
	static Hashtable CleanArgs(Hashtable args)
	{
		Hashtable clean = new Hashtable(args.Count);
		foreach (DictionaryEntry entry in args) {
			object value = entry.Value;
			if (value is int) value = (float)(int)value;
			else if (value is double) value = (float)(double)value;
			clean[entry.Key.ToString().ToLowerInvariant()] = value;
		}
		return clean;
	}

	void Setup(Hashtable args, string type, string method)
	{
		this.args = args;
		this.type = type;
		this.method = method;
		// Only time, delay, islocal and easetype are read here; real iTween also honors arguments
		// such as looptype, speed and ignoretimescale.
		if (args.Contains("time")) time = (float)args["time"];
		if (args.Contains("delay")) delay = (float)args["delay"];
		if (args.Contains("islocal")) isLocal = (bool)args["islocal"];
		if (args.Contains("easetype")) {
			object e = args["easetype"];
			if (e is EaseType) easeType = (EaseType)e;
			else if (!Enum.TryParse(e.ToString(), true, out easeType)) easeType = EaseType.easeOutExpo;
		}
	}

	void Update()
	{
		if (finished) return;
		float dt = Time.deltaTime;
		if (!running) {
			delay -= dt;
			if (delay > 0f) return;
			dt = -delay;
			delay = 0f;
			TweenStart();
		}
		elapsed += dt;
		if (time <= 0f || elapsed >= time) {
			TweenComplete();
			return;
		}
		float p = elapsed / time;
		Apply(p);
		if (type == "value") CallBack("onupdate", updateValue());
	}

	void TweenStart()
	{
		// No onstart callback is sent here, unlike real iTween, which calls it when the tween
		// starts.
		running = true;
		ConflictCheck();
		GenerateTargets();
	}

	void TweenComplete()
	{
		Apply(1f);
		if (type == "value") CallBack("onupdate", updateValue());
		running = false;
		finished = true;
		Destroy(this);
		CallBack("oncomplete", args["oncompleteparams"]);
	}

	void Apply(float p)
	{
		if (apply == null) return;
		apply(type == "shake" ? p : EaseValue(p));
	}

	// An older running tween of the same kind on this object gives way to the new one.
	void ConflictCheck()
	{
		if (type == "value") return;
		foreach (iTween other in GetComponents<iTween>()) {
			if (other == this || !other.running || other.finished) continue;
			if (other.type == type && other.method == method) {
				other.running = false;
				other.finished = true;
				Destroy(other);
			}
		}
	}

	void CallBack(string name, object param)
	{
		if (!args.Contains(name)) return;
		GameObject receiver = args[name + "target"] as GameObject;
		if (receiver == null) receiver = gameObject;
		receiver.SendMessage((string)args[name], param, SendMessageOptions.DontRequireReceiver);
	}

	Vector3 Given(Vector3 current, string vectorKey, float multiplier)
	{
		Vector3 v = current;
		if (args.Contains(vectorKey)) v = (Vector3)args[vectorKey] * multiplier;
		if (args.Contains("x")) v.x = (float)args["x"] * multiplier;
		if (args.Contains("y")) v.y = (float)args["y"] * multiplier;
		if (args.Contains("z")) v.z = (float)args["z"] * multiplier;
		return v;
	}

	void GenerateTargets()
	{
		Transform t = transform;
		switch (type) {
			case "move": {
				Vector3 start = isLocal ? t.localPosition : t.position;
				if (method == "by") {
					Vector3 amount = Given(Vector3.zero, "amount", 1f);
					Vector3 applied = Vector3.zero;
					apply = e => {
						Vector3 now = Lerp(Vector3.zero, amount, e);
						t.position += Quaternion.Euler(t.eulerAngles) * (now - applied);
						applied = now;
					};
				} else {
					Vector3 end = Given(start, "position", 1f);
					apply = e => { if (isLocal) t.localPosition = Lerp(start, end, e); else t.position = Lerp(start, end, e); };
				}
				break;
			}
			case "rotate": {
				Vector3 start = isLocal ? t.localEulerAngles : t.eulerAngles;
				if (method == "by") {
					Vector3 amount = Given(Vector3.zero, "amount", 360f);
					Vector3 applied = Vector3.zero;
					apply = e => {
						Vector3 now = Lerp(Vector3.zero, amount, e);
						t.localEulerAngles += now - applied;
						applied = now;
					};
				} else {
					Vector3 end = Given(start, "rotation", 1f);
					if (method == "from") { Vector3 swap = start; start = end; end = swap; }
					end = new Vector3(start.x + Wrap(end.x - start.x), start.y + Wrap(end.y - start.y), start.z + Wrap(end.z - start.z));
					apply = e => { if (isLocal) t.localEulerAngles = Lerp(start, end, e); else t.eulerAngles = Lerp(start, end, e); };
				}
				break;
			}
			case "scale": {
				Vector3 start = t.localScale;
				Vector3 end = Given(start, "scale", 1f);
				if (method == "from") { Vector3 swap = start; start = end; end = swap; }
				apply = e => t.localScale = Lerp(start, end, e);
				break;
			}
			case "shake": {
				Vector3 start = t.localScale;
				Vector3 amount = Given(Vector3.zero, "amount", 1f);
				apply = p => {
					float left = 1f - p;
					t.localScale = new Vector3(start.x + UnityEngine.Random.Range(-amount.x, amount.x) * left,
						start.y + UnityEngine.Random.Range(-amount.y, amount.y) * left,
						start.z + UnityEngine.Random.Range(-amount.z, amount.z) * left);
				};
				break;
			}
			case "color": {
				// Only Renderer materials are tinted here, whereas real iTween's ColorTo also
				// changes lights and GUI textures and text.
				Renderer[] renderers = GetComponentsInChildren<Renderer>();
				Color[] starts = new Color[renderers.Length];
				for (int i = 0; i < renderers.Length; i++) starts[i] = renderers[i].material.color;
				Color end = args.Contains("color") ? (Color)args["color"] : Color.white;
				apply = e => {
					for (int i = 0; i < renderers.Length; i++) {
						if (renderers[i] != null) renderers[i].material.color = Lerp(starts[i], end, e);
					}
				};
				break;
			}
			case "value": {
				object from = args["from"];
				object to = args["to"];
				object current = from;
				updateValue = () => current;
				// Only floats (ints arrive as floats), Vector3s and Colors are interpolated here;
				// real iTween's ValueTo also takes Vector2s and Rects.
				if (from is float) apply = e => current = Lerp((float)from, (float)to, e);
				else if (from is Vector3) apply = e => current = Lerp((Vector3)from, (Vector3)to, e);
				else if (from is Color) apply = e => current = Lerp((Color)from, (Color)to, e);
				else Debug.LogError("iTween Error: ValueTo() only works with interpolating Vector3s, floats, ints and Colors!");
				break;
			}
		}
		Apply(0f);
	}

	float EaseValue(float p)
	{
		switch (easeType) {
			case EaseType.spring: {
				p = Math.Max(0f, Math.Min(1f, p));
				return (float)((Math.Sin(p * Math.PI * (0.2f + 2.5f * p * p * p)) * Math.Pow(1f - p, 2.2f) + p) * (1f + (1.2f * (1f - p))));
			}
			case EaseType.easeInCubic: return EaseManager.Evaluate(DG.Tweening.Ease.InCubic, p);
			case EaseType.easeOutCubic: return EaseManager.Evaluate(DG.Tweening.Ease.OutCubic, p);
			case EaseType.easeInOutCubic: return EaseManager.Evaluate(DG.Tweening.Ease.InOutCubic, p);
			case EaseType.easeInQuart: return EaseManager.Evaluate(DG.Tweening.Ease.InQuart, p);
			case EaseType.easeOutBack: return EaseManager.Evaluate(DG.Tweening.Ease.OutBack, p);
			case EaseType.easeOutElastic: return EaseManager.Evaluate(DG.Tweening.Ease.OutElastic, p);
			case EaseType.easeInBounce: return EaseManager.Evaluate(DG.Tweening.Ease.InBounce, p);
			case EaseType.easeOutBounce: return EaseManager.Evaluate(DG.Tweening.Ease.OutBounce, p);
			default: return EaseManager.Evaluate(DG.Tweening.Ease.OutExpo, p);
		}
	}
}
