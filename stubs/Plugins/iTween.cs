// Small replacement for the iTween animation library, written from the game's calls: it eases a
// game object's local scale, local position or material colour to a target over a time.
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { Scale, Move, Color }

	Kind kind;
	Vector3 fromVector, toVector;
	Color fromColor, toColor;
	float duration, elapsed;

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Add(target, Kind.Scale, time, target.transform.localScale, scale);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Add(target, Kind.Move, time, target.transform.localPosition, position);
	}

	public static void ColorTo(GameObject target, Color color, float time)
	{
		iTween tween = Add(target, Kind.Color, time, Vector3.zero, Vector3.zero);
		tween.fromColor = target.renderer.material.color;
		tween.toColor = color;
	}

	static iTween Add(GameObject target, Kind kind, float time, Vector3 from, Vector3 to)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.duration = time;
		tween.fromVector = from;
		tween.toVector = to;
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		if (kind == Kind.Scale) transform.localScale = Vector3.Lerp(fromVector, toVector, t);
		if (kind == Kind.Move) transform.localPosition = Vector3.Lerp(fromVector, toVector, t);
		if (kind == Kind.Color) renderer.material.color = Color.Lerp(fromColor, toColor, t);
		if (t >= 1f) Destroy(this);
	}
}
