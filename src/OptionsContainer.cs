/*
 * Shows and toggles three saved options, writing each change back through SaveScript and muting or
 * unmuting audio. Each toggle also appends a letter to a running sequence. Certain sequences
 * overwrite saved progress, restore the default options and reload the main menu.
 */
using UnityEngine;

public class OptionsContainer : MonoBehaviour {


	private UILabel bloodLabel;
	private UILabel audioLabel;
	private UILabel thugLabel;
	private string cheat = string.Empty; 

	// Use this for initialization
	void Start () {
		// InitOptions runs while this object is still active, since GameObject.Find only returns
		// active objects.
		cheat = string.Empty;

		InitOptions();
		this.gameObject.SetActive(false); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void InitOptions(){
		bloodLabel = GameObject.Find("BloodOption").GetComponent<UILabel>();	
		audioLabel = GameObject.Find("AudioOption").GetComponent<UILabel>();	
		thugLabel = GameObject.Find("ThugOption").GetComponent<UILabel>();	

		UILabel temp;

		temp = bloodLabel; 
		if(SaveScript.kidBlood){
			temp.text = "On";
		}
		else{
			temp.text = "Off";
		}

		temp = audioLabel;
		if(SaveScript.audioEnabled){
			temp.text = "On";
		}
		else{
			temp.text = "Off";
		}

		temp = thugLabel;
		if(SaveScript.thugMode){
			temp.text = "On";
		}
		else{
			temp.text = "Off";
		}
	}

	public void OptionClicked(){		

		Transform hitTrans = UICamera.lastHit.transform;
		Transform selectedTrans = UICamera.selectedObject.transform;

		// The selected object takes priority over the last raycast hit.
		if(selectedTrans != null){
			ConfigOption(selectedTrans);
		}
		else if(hitTrans != null){
			ConfigOption(hitTrans);
		} 
	}

	/// <summary>
	/// Flips the option named by the transform, updates its label and appends K, S or T to the
	/// sequence. DefaultOption resets all three options without appending. Options are saved after
	/// every call, even when the name matches nothing.
	/// </summary>
	public void ConfigOption(Transform trans){
		if(trans.name.Equals("BloodOption")){
			UILabel label = trans.GetComponent<UILabel>();
			
			SaveScript.kidBlood = !SaveScript.kidBlood;
			if(SaveScript.kidBlood){ 
				label.text = "On";
			}
			else{
				label.text = "Off";
			}

			CheatProcess("K");
		}
		else if(trans.name.Equals("AudioOption")){
			UILabel label = trans.GetComponent<UILabel>();
			
			// AudioListener.volume is global, so this mutes or restores all sound at once,
			// matching the mute MenuClick applies on load.
			SaveScript.audioEnabled = !SaveScript.audioEnabled;
			
			if(SaveScript.audioEnabled){
				label.text = "On";
				AudioListener.volume = 1;
			}
			else{
				label.text = "Off"; 
				AudioListener.volume = 0;
			}

			CheatProcess("S");
		}
		else if(trans.name.Equals("ThugOption")){
			UILabel label = trans.GetComponent<UILabel>();
			SaveScript.thugMode = !SaveScript.thugMode;

			if(SaveScript.thugMode){
				label.text = "On"; 
			}
			else{
				label.text = "Off";
			}

			CheatProcess("T");
		}
		else if(trans.name.Equals("DefaultOption")){ 					
			SaveScript.kidBlood = false;
			SaveScript.audioEnabled = true;
			SaveScript.thugMode = false;

			bloodLabel.text = "Off";
			audioLabel.text = "On";
			thugLabel.text = "Off";
			AudioListener.volume = 1;
		}

		SaveScript.SaveOptions(SaveScript.kidBlood,SaveScript.audioEnabled, SaveScript.thugMode);
	}

	/// <summary>
	/// cheat grows with every toggle and is cleared only when a sequence matches. Contains searches
	/// the whole string, so presses made before a sequence do not stop it from matching. For
	/// example, toggling blood, audio, thug, thug, audio, blood in order gives KSTTSK, which sets
	/// unlockCount to 10, 1, 0, 0 and currentZone to 1.
	/// </summary>
	private void CheatProcess(string ch){ 
		cheat +=ch;

		//full unlock
		if(cheat.Contains("KSTTSSSSK")){ 
			Debug.Log("cheat activated: FULL UNLOCK");
			// Under the unlock rule in LevelSelect, a count of 10 opens levels 1 to 10 of that
			// act.
			SaveScript.unlockCount[0] = 10;
			SaveScript.unlockCount[1] = 10;
			SaveScript.unlockCount[2] = 9;
			SaveScript.unlockCount[3] = 8;
			SaveScript.currentZone = 3;
			SaveScript.SaveProgress();
			cheat = string.Empty;
			// ReturnToDefault also saves options, so both progress and options are written before
			// the main menu loads.
			ReturnToDefault();
			Application.LoadLevel("MainMenu");
		}
		//quick act 3
		else if(cheat.Contains("KSTTSSSK")){ 
			Debug.Log("cheat activated: CLEAR ACT III");
			SaveScript.unlockCount[0] = 10;
			SaveScript.unlockCount[1] = 10;
			SaveScript.unlockCount[2] = 9;
			SaveScript.unlockCount[3] = 1;
			SaveScript.currentZone = 3;
			SaveScript.SaveProgress();
			cheat = string.Empty;
			ReturnToDefault();
			Application.LoadLevel("MainMenu");
		}
		//quick act 2
		else if(cheat.Contains("KSTTSSK")){ 
			Debug.Log("cheat activated: CLEAR ACT II");
			SaveScript.unlockCount[0] = 10;
			SaveScript.unlockCount[1] = 10;
			SaveScript.unlockCount[2] = 1;
			SaveScript.unlockCount[3] = 0;
			SaveScript.currentZone = 2;
			SaveScript.SaveProgress();
			cheat = string.Empty;
			ReturnToDefault();
			Application.LoadLevel("MainMenu");
		}
		//quick act 1
		else if(cheat.Contains("KSTTSK")){ 
			Debug.Log("cheat activated: CLEAR ACT I");
			SaveScript.unlockCount[0] = 10;
			SaveScript.unlockCount[1] = 1;
			SaveScript.unlockCount[2] = 0;
			SaveScript.unlockCount[3] = 0;
			SaveScript.currentZone = 1;
			SaveScript.SaveProgress();
			cheat = string.Empty;
			ReturnToDefault();
			Application.LoadLevel("MainMenu");
		}
		//quick delete
		else if(cheat.Contains("KSTTKSKS")){ 
			Debug.Log("cheat activated: DELETE ALL");
			SaveScript.unlockCount[0] = 1;
			SaveScript.unlockCount[1] = 0;
			SaveScript.unlockCount[2] = 0;
			SaveScript.unlockCount[3] = 0;
			SaveScript.currentZone = 0;
			SaveScript.SaveProgress();
			cheat = string.Empty;
			ReturnToDefault();
			Application.LoadLevel("MainMenu");
		}

	}

	/// <summary>
	/// Applies the same reset as the DefaultOption branch and saves it directly.
	/// </summary>
	private void ReturnToDefault(){ 	 
		SaveScript.kidBlood = false;
		SaveScript.audioEnabled = true;
		SaveScript.thugMode = false;

		bloodLabel.text = "Off";
		audioLabel.text = "On";
		thugLabel.text = "Off";
		AudioListener.volume = 1;


		SaveScript.SaveOptions(SaveScript.kidBlood,SaveScript.audioEnabled,SaveScript.thugMode);
	}
}
