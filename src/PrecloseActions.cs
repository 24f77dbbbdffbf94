/*
 * Handles the buttons of a back-screen dialog by the clicked button's name. Yes logs an event and
 * quits the app. No and Rate clear GameManager's Preclose flag, show the banner again, resume time
 * and destroy the dialog; Rate also opens the app's store page built from BundleId.
 */
using UnityEngine;

public class PrecloseActions : MonoBehaviour {

	public void ButtonClick()
    {
		switch(UIButton.current.name){
		case "Yes":
            GoogleAnalytics.Instance.LogEvent("Back Screen", "Yes Clicks");
			Application.Quit();
			break;
		case "No":
			// Time is restored only when GameTools reports no pause, so closing the dialog does
			// not unpause gameplay.
			if(!GameTools.GamePaused) Time.timeScale = 1;
			
			GameManager.Instance.Preclose = false;
            AdMob_Manager.Instance.showBanner(true, false);
            GoogleAnalytics.Instance.LogEvent("Back Screen", "No Clicks");
			Destroy(gameObject);
			break;
		case "Rate":
            GoogleAnalytics.Instance.LogEvent("Back Screen", "Rate Clicks");
			GameManager.Instance.Preclose = false;
            AdMob_Manager.Instance.showBanner(true, false);
			Application.OpenURL("https://play.google.com/store/apps/details?id="+GameManager.Instance.BundleId);
			if(!GameTools.GamePaused) Time.timeScale = 1;
			Destroy(gameObject);
			break;
		}

	}

}
