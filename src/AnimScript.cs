/*
 * Slides the object from its first-seen local position by Direction, scaled per axis by Delta, and
 * replays the slide each time the object is enabled. Delta is multiplied by GameManager's Scale
 * only once. Unscaled time drives the lerp, so the object moves during pause, and once tParam
 * reaches 1 the lerp lands exactly and the loop ends.
 */
using UnityEngine;
using System.Collections;

public class AnimScript : MonoBehaviour {

	public Vector3 Direction;
	public float Speed;
	public Vector3 Delta;

	public bool ScaleBefore = true;

	Vector3 _startPosition;

	bool _scaled;

	void OnEnable ()
	{
		if (_startPosition == Vector3.zero)
		{
			_startPosition = transform.localPosition;
		}
		transform.localPosition = _startPosition;
		if (Singleton<GameManager>.Instance.Scale != 0 && ScaleBefore && !_scaled) 
		{
			Delta *= Singleton<GameManager>.Instance.Scale;
			_scaled = true;
		}
		StartCoroutine(Anim());
	}

	IEnumerator Anim ()
	{
		var toVector = (transform.localPosition + Vector3.Scale(Direction, Delta));

		var tParam = Speed*Time.unscaledDeltaTime;

		while (transform.localPosition != toVector)
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, toVector, tParam);
			tParam += Time.unscaledDeltaTime*Speed;
			yield return null;
		}
	}

}
