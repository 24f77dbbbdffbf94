/*
 * Runs the player's car. Steering comes from device tilt or from arrow flags, VerticalValue scales
 * rear motor torque, and the distance to Thief is shown and checked every frame. Drifting more
 * than 170 units away ends the game. Hitting an "AI"-tagged car above 3 units/s drains WinSprite's
 * fill, and a drain that leaves the fill below 0.1 wins the level. The static Instance lets
 * UIButtons reach the car's audio.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoliceCar : iCar
{
    /// <summary>
    /// Set in Awake, so it refers to the last PoliceCar awakened.
    /// </summary>
    public static PoliceCar Instance;

    [HideInInspector]
    public float HorizontalValue;
    [HideInInspector]
    public float VerticalValue;

    [HideInInspector]
    public bool RightArrow;
    [HideInInspector]
    public bool LeftArrow;

    [Serializable]
    public class Ui
    {
        public UILabel DistanceFromThiefLabel;
        public GameObject GameUi;
        public UI2DSprite WinSprite;
        public GameObject WonWindow;
        public GameObject GameOverWindow;
    }

    public Ui UiElemtnts;

    public bool _Move;
    public int DistanceFromThief;
    public Transform Thief;
    public Transform positions;

    public float maxHitCount;
    public float currentHitCount;
    public float MaxHorizontalValue;

    private float _winTimer;
    private ContactPoint _contactPoint;
    List <Transform> _posList;

    void Awake()
    {
        Instance = this;
    }

	void Start ()
	{
	    _posList = new List<Transform>();
        rigidbody.centerOfMass = aCar.CenterOfMass;

        foreach (Transform pos in positions.GetComponentsInChildren<Transform>())
        {
            _posList.Add(pos);
        }
        // Drops the positions object's own transform, leaving spawn points indexed from 0. The car
        // takes spawn LevelIndex - 1.
        _posList.RemoveAt(0);

        transform.position = _posList[Singleton<GameManager>.Instance.LevelIndex - 1].position;
	    transform.rotation = _posList[Singleton<GameManager>.Instance.LevelIndex - 1].rotation;
        maxHitCount = (Singleton<GameManager>.Instance.LevelIndex <= 5) ? 2 : 5;

        audio.volume = UserData.Music;

        GameTools.SetBlur(false);
	}
	
    // Update is called once per frame
	void Update () {
	    if (UserData.Control == ControlType.Tilt)
	    {
	        HorizontalValue = Input.acceleration.x;
	    }
	    else
	    {
            // Arrows move the value 0.25 per frame while held, with right taking priority, and
            // releasing both snaps it to 0. The last step can pass MaxHorizontalValue.
            if (HorizontalValue < MaxHorizontalValue && RightArrow)
            {
                HorizontalValue += 0.25f;
            }
            else if (-MaxHorizontalValue < HorizontalValue && LeftArrow)            
            {
                HorizontalValue -= 0.25f;
            }
            else if (!RightArrow && !LeftArrow)
            {
                HorizontalValue = 0;
            }
	    }

        GetSteer();
        Move();

	    // Truncated to whole units, so 100.9 counts as 100 and stays green.
	    DistanceFromThief = (int)Vector3.Distance(transform.position, Thief.position);

        if (DistanceFromThief > 100)
	    {
	        UiElemtnts.DistanceFromThiefLabel.color = Color.yellow;

            if (DistanceFromThief > 150)
            {
                UiElemtnts.DistanceFromThiefLabel.color = Color.red;
            }
	        // Past 170 the game stops: time scale goes to 0, the game-over window and blur appear,
	        // an interstitial is shown, and this component is disabled so the check does not
	        // repeat.
	        if (DistanceFromThief > 170)
	        {
                Time.timeScale = 0;
                UiElemtnts.GameOverWindow.SetActive(true);
                UiElemtnts.GameUi.SetActive(false);
                GameTools.GamePaused = true;
                GameTools.SetBlur(true);
                AdMob_Manager.Instance.showInterstitial(false);
                enabled = false;
	        }
	    }
	    else
	    {
	        UiElemtnts.DistanceFromThiefLabel.color = Color.green;
	    }

        UiElemtnts.DistanceFromThiefLabel.text = string.Format("Distance: {0}", DistanceFromThief);
	}

    public void ResetPos()
    {
        if (GameTools.GamePaused)
        {
            return;
        }
        // Stands the car upright on its current heading and lifts it 3 units. If a contact was
        // recorded, the car also shifts 3 units away from the side that contact lay on.
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
        transform.position += Vector3.up * 3f;

        if (_contactPoint.point != Vector3.zero)
        {
            transform.position += (transform.InverseTransformPoint(_contactPoint.point).x < 0)
                                   ? transform.right*3f
                                   : transform.right*-3f;
        }

        
    }

    public override void Move()
    {
        if (!_Move)
        {
            return;
        }
        rigidbody.isKinematic = false;
        aCar.CurrentSpeed = 6*aCar.WheelRl.radius*aCar.WheelRl.rpm*.06f;
        aCar.CurrentSpeed = Mathf.Round(aCar.CurrentSpeed);

        // The car drives only below TopSpeed and with throttle input. Otherwise the rear wheels
        // brake, so releasing the throttle slows it.
        if (aCar.CurrentSpeed < aCar.TopSpeed && Math.Abs(VerticalValue) > 0)
        {
            Accelerate();
        }
        else
        {
            BreakACar(aCar.DeccelerationSpeed);
        }
    }

    public void BreakACar(float breakSpeed)
    {
        aCar.WheelRl.brakeTorque = breakSpeed;
        aCar.WheelRr.brakeTorque = breakSpeed;
        aCar.WheelRl.motorTorque = 0f;
        aCar.WheelRr.motorTorque = 0f;
    }

    public void Accelerate()
    {
        aCar.WheelRl.brakeTorque = 0f;
        aCar.WheelRr.brakeTorque = 0f;

        // Torque follows the signed throttle, so a negative VerticalValue drives backward.
        aCar.WheelRl.motorTorque = aCar.MaxTorque*VerticalValue;
        aCar.WheelRr.motorTorque = aCar.MaxTorque*VerticalValue;
    }

    public override void GetSteer()
    {
        // Writes the shared MaxSteer: with TopSpeed 180, speeds under 80 get 15 degrees and faster
        // ones 8. The clamped angle is then scaled by 1.5, up to 22.5 degrees.
        aCar.MaxSteer = (aCar.CurrentSpeed < aCar.TopSpeed - 100)
                            ? 15f
                            : 8f;

        float newSteer = Mathf.Clamp(aCar.MaxSteer*HorizontalValue, -aCar.MaxSteer, aCar.MaxSteer);

        aCar.WheelFl.steerAngle = newSteer*1.5f;
        aCar.WheelFr.steerAngle = newSteer*1.5f;
    }

    public void Stop()
    {
        aCar.WheelRl.brakeTorque = aCar.DeccelerationSpeed;
        aCar.WheelRr.brakeTorque = aCar.DeccelerationSpeed;
        aCar.WheelRl.motorTorque = 0f;
        aCar.WheelRr.motorTorque = 0f;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.contacts.Length > 0)
        {
            _contactPoint = collision.contacts[0];
        }
        if (collision.gameObject.tag == "AI")
        {
            if (rigidbody.velocity.magnitude > 3f)
            {
                currentHitCount++;

                // The fill target drops by 1 / maxHitCount per hit. With 5 hits needed it goes
                // 0.8, 0.6, 0.4, 0.2, then 0. Each hit starts its own FillSprite.
                var fillvalue = 1 - (1/maxHitCount)*currentHitCount;

                StartCoroutine(FillSprite(fillvalue));
            }
        }
    }

    IEnumerator FillSprite(float value)
    {
        // The fill eases toward value by a deltaTime fraction of the gap each frame, so it only
        // comes close: the loop ends within 0.01 above value, or once a later hit's coroutine has
        // pulled the fill below it. Then the win check runs.
        while (UiElemtnts.WinSprite.fillAmount - value > 0.01f)
        {
            UiElemtnts.WinSprite.fillAmount = Mathf.Lerp(UiElemtnts.WinSprite.fillAmount, value, Time.deltaTime);
            yield return null;
        }
        // Only a drain toward 0 ends below 0.1. A target of 0.2 stops near 0.21 and does not win.
        if (UiElemtnts.WinSprite.fillAmount < 0.1f)
            {
                GoogleAnalytics.Instance.LogScreen("Level " + Singleton<GameManager>.Instance.LevelIndex + " Complete");
                Time.timeScale = 0;
                UiElemtnts.WonWindow.SetActive(true);
                UiElemtnts.GameUi.SetActive(false);
                AdMob_Manager.Instance.showInterstitial(false);
                GameTools.SetBlur(true);
                GameTools.GamePaused = true;
                // Unlocks the next level only when this is the highest unlocked level: LevelIndex
                // 4 with UnlockedLevel 3 raises it to 4, while replaying an earlier level changes
                // nothing.
                if (UserData.UnlockedLevel == Singleton<GameManager>.Instance.LevelIndex - 1)
                {
                    UserData.UnlockedLevel++;
                }
                enabled = false;
            }
     
    }

}
