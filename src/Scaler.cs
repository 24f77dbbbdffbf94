/*
 * Multiplies the object's local x position by GameManager's Scale, and unless OnlyPosition is set
 * also its local x and y scale. This runs once, at Awake, at Start or on the first Update, as
 * chosen by Execute.
 */
using UnityEngine;

public class Scaler : MonoBehaviour {
	public enum Execution
	{
		OnAwake = 0,
		OnStart = 1,
		OnUpdate = 2
	}

	public Execution Execute;
	public bool OnlyPosition;

	private void Awake()
	{
		if(Execute == Execution.OnAwake)
			Scale();
	}

	private void Start()
	{
		if(Execute == Execution.OnStart)
			Scale();
	}
	
	private void Update()
	{
		if(Execute == Execution.OnUpdate)
			Scale();
	}

	private void Scale()
	{
		if(OnlyPosition){
			transform.localPosition = new Vector3(transform.localPosition.x * GameManager.Instance.Scale, transform.localPosition.y, transform.localPosition.z);
		}else{
			// z is left unchanged in both scale and position.
			transform.localScale = new Vector3(transform.localScale.x * GameManager.Instance.Scale, transform.localScale.y * GameManager.Instance.Scale, transform.localScale.z);
			transform.localPosition = new Vector3(transform.localPosition.x * GameManager.Instance.Scale, transform.localPosition.y, transform.localPosition.z);
		}

		// Disabling the component stops further Update calls, so OnUpdate also applies the factor
		// once: with factor 1.5, x position 2 becomes 3 a single time.
		enabled = false;
	}
}
