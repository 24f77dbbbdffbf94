/*
 * Keeps settings in static fields mirrored to PlayerPrefs. Each setter writes through at once,
 * while the getters only read the fields, so Load must run first to fill them from saved values.
 */
using UnityEngine;

/// <summary>
/// Arrows and Tilt are aliases sharing the values of Touch and Accelerometer.
/// </summary>
public enum ControlType{
	Accelerometer,
	Touch,
	Arrows = Touch,
	Tilt = Accelerometer
}


public class UserData {
	private static int _unlockedLevel;
	private static int _sound;
	private static int _music;
	private static ControlType _control;

	public static int UnlockedLevel{
		get{return _unlockedLevel;}
		set{ _unlockedLevel = value; PlayerPrefs.SetInt("UnlockedLevel", _unlockedLevel);}
	}

	public static int Sound{
		get{return _sound;}
		set{ _sound = value;
             // Sound also sets NGUI's global sound volume, so 0 mutes UI sounds.
             NGUITools.soundVolume = value;
             PlayerPrefs.SetInt("GameSound", value);}
	}

	public static int Music{
		get{return _music;}
		set{ _music = value; PlayerPrefs.SetInt("GameMusic", value);}
	}
	
	public static ControlType Control{
		get{return _control;}
		// Stored as 0 for Touch and 1 otherwise; Load maps 1 back to Accelerometer and any other
		// number to Touch.
		set{ _control = value; PlayerPrefs.SetInt("Control", (value == ControlType.Touch) ? 0 : 1);}
	}

	public static void Load()
	{	
		_unlockedLevel = PlayerPrefs.GetInt("UnlockedLevel", 0);
		// Sound and music default to 1 when nothing is saved, and the unlocked level defaults to
		// 0.
		_sound = PlayerPrefs.GetInt("GameSound", 1);
		_music = PlayerPrefs.GetInt("GameMusic", 1);

		int ctrl = PlayerPrefs.GetInt ("Control", 1);
		_control = (ctrl == 1)? ControlType.Accelerometer : ControlType.Touch;

        NGUITools.soundVolume = _sound;
	}
}
