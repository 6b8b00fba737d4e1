// Stand-in for the iTween plug-in: MoveTo moves an object's x and y to a target after a delay, over
// a time, on game time. Easing is linear.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInSine, easeInOutSine, easeInQuart }
	public enum LoopType { none }

	float delay, time, elapsed;
	bool local, begun;
	Vector3 start, target;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.local = args["islocal"] is bool l && l;
		tween.delay = args["delay"] is float d ? d : 0;
		tween.time = args["time"] is float t ? t : 1;
		tween.target = tween.Position;
		if (args["x"] is float x) tween.target.x = x;
		if (args["y"] is float y) tween.target.y = y;
	}

	Vector3 Position
	{
		get { return local ? transform.localPosition : transform.position; }
		set { if (local) transform.localPosition = value; else transform.position = value; }
	}

	void Update()
	{
		if (delay > 0) { delay -= Time.deltaTime; return; }
		if (!begun) { begun = true; start = Position; }
		elapsed += Time.deltaTime;
		Position = Vector3.Lerp(start, target, time > 0 ? elapsed / time : 1);
		if (elapsed >= time) Destroy(this);
	}
}
