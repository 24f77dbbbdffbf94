/*
 * Each time the object is enabled, it is reset to the local scale captured on first enable and
 * eased toward Scale in a coroutine. When ScaleBefore is set, Scale is multiplied by GameManager's
 * Scale once.
 */
using UnityEngine;
using System.Collections;

public class ScaleAnim : MonoBehaviour {

	public Vector3 Scale;
	public bool ScaleBefore;
	public float Speed;

	private Vector3 _startScale;
	private bool _scaled;

	private void OnEnable()
	{
		if(GameManager.Instance.Scale != 0 && ScaleBefore && !_scaled){
			Scale *= GameManager.Instance.Scale;
			_scaled = true;
		}

		// Vector3.zero means the start scale is not yet captured, so an object starting at zero
		// scale is re-read on every enable.
		if(_startScale == Vector3.zero)
			_startScale = transform.localScale;

		transform.localScale = _startScale;

		StartCoroutine(Anim());
	}

	IEnumerator Anim()
	{
		float tParam = Time.deltaTime * Speed;
		
		// With Speed 2 at 60 fps, t grows by about 0.033 per frame, so the loop runs for about 30
		// frames.
		while(tParam <= 1)
		{
			transform.localScale = Vector3.Lerp(transform.localScale, Scale, tParam);
			
			tParam += Time.deltaTime * Speed;
			
			yield return null;
		}
	}
}
