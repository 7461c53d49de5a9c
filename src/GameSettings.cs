using UnityEngine;
using UnityEngine.UI;

public class GameSettings : MonoBehaviour 
{
	//references
	public Toggle musicToggle;
	public Toggle effectsToggle;
	public Toggle skidmarkToggle;
	public Toggle handBrakeToggle;
	public Image vehicleControlTypeImage;
	private Toggle[] vehicleControlOptionsToggleList;
	private Toggle[] qualityOptionsToggleList;
	private QualityManager qualityManager;
	
	//variables 
	private bool isMusicChangedByUser = true;
	private bool isAudioEffectChangedByUser = true;

	void Awake()
	{
		//array of toggle groups for each of 'em options like vehicle control/quality
		vehicleControlOptionsToggleList = transform.Find("SettingsHorizontal/ControlSettings").GetComponentsInChildren<Toggle>();
		qualityOptionsToggleList = transform.Find("SettingsHorizontal/QualitySettings").GetComponentsInChildren<Toggle>();
		qualityManager = GameObject.Find("GameManager").GetComponent<QualityManager>();
	}

	void Start()
	{
		SetPreviousSettings();
	}

	//set the settings to previous
	public void SetPreviousSettings()
	{
		//set the music option and go to preferences at first time
		if(SaveManager.GetMusicSetting() == 0)
		{
			// Saved 0 means on, 1 off. isOn is written only when it differs; an unchanged value
			// fires no callback, and the cleared flag would then swallow the user's next click.
			if(!musicToggle.isOn)
			{
				isMusicChangedByUser = false;
				musicToggle.isOn = true;
			}
		} //set the music option to disabled
		else if(SaveManager.GetMusicSetting() == 1)
		{
			if(musicToggle.isOn)
			{
				isMusicChangedByUser = false;
				musicToggle.isOn = false;
			}
		}
		
		//set the audio effect option and go to preferences at first time
		if(SaveManager.GetAudioEffectSetting() == 0)
		{
			if(!effectsToggle.isOn)
			{
				isAudioEffectChangedByUser = false;
				effectsToggle.isOn = true;
			}
		} //set the audio effect option to disabled
		else if( SaveManager.GetAudioEffectSetting() == 1)
		{
			if(effectsToggle.isOn)
			{
				isAudioEffectChangedByUser = false;
				effectsToggle.isOn = false;
			}
		}
		
		//set the skidmark effect option
		if(SaveManager.GetSkidmarkSetting())
		{
			// Skidmark and hand brake are saved as 1/0 but read back as booleans.
			if(!skidmarkToggle.isOn)
			{
				skidmarkToggle.isOn = true;
			}
		}
		else if(skidmarkToggle.isOn)
		{
			skidmarkToggle.isOn = false;
		}
		
		//set the hand brake option
		if(SaveManager.GetHandBrakeSetting())
		{
			if(!handBrakeToggle.isOn)
			{
				handBrakeToggle.isOn = true;
			}
		}
		else if(handBrakeToggle.isOn)
		{
			handBrakeToggle.isOn = false;
		}
		
		//set the vehicle control option
		int controlPrefabsIndex = SaveManager.GetVehicleControlSetting();
		// The saved index must fall inside the list, which follows the hierarchy order under
		// ControlSettings.
		vehicleControlOptionsToggleList[controlPrefabsIndex].isOn = true;
		// Tells the group so the other toggles switch off; each toggle must have a group.
		vehicleControlOptionsToggleList[controlPrefabsIndex].group.NotifyToggleOn(vehicleControlOptionsToggleList[controlPrefabsIndex]);

		//set the quality option
		int qualityIndex = SaveManager.GetQualitySetting();
		qualityOptionsToggleList[qualityIndex].isOn = true;
		qualityOptionsToggleList[qualityIndex].group.NotifyToggleOn(qualityOptionsToggleList[qualityIndex]);
	}

	//change the music option true/false
	public void ChangeMusicSetting()
	{
		// The click also plays for changes made from code.
		AudioManager.Instance.playClickEffect();

		if(isMusicChangedByUser)
		{
			AudioManager.Instance.ChangeMusicSetting();
		}
		else
		{
			isMusicChangedByUser = true;
		}
	}

	//change skidmark effect to true/false
	public void ChangeSkidmarkSetting()
	{
		AudioManager.Instance.playClickEffect();

		if(skidmarkToggle.isOn)
		{
			SaveManager.SaveSkidmarkSetting(1);
			GameManager.SetSkidmark(true);
		}
		else
		{
			SaveManager.SaveSkidmarkSetting(0);
			GameManager.SetSkidmark(false);
		}
	}

	//change hand brake to true/false
	public void ChangeHandBrakeSetting()
	{
		AudioManager.Instance.playClickEffect();

		if(handBrakeToggle.isOn)
		{
			SaveManager.SaveHandBrakeSetting(1);
			GameManager.Instance.SetHandBrake(true);
		}
		else
		{
			SaveManager.SaveHandBrakeSetting(0);
			GameManager.Instance.SetHandBrake(false);
		}
	}

	//change vehicle controller
	public void ChangeControlSetting(int index)
	{
		// Switching options fires for the deselected toggle as well; only the one turned on acts.
		if(vehicleControlOptionsToggleList[index].isOn)
		{
			AudioManager.Instance.playClickEffect();
			
			GameManager.SetVehicleControlSetting(index);
			// Saved after GameManager gets the index; this call takes none.
			SaveManager.SaveVehicleControlSetting();
		}
	}

	//change audio effects for project
	public void ChangeAudioEffectSetting()
	{
		AudioManager.Instance.playClickEffect();

		if(isAudioEffectChangedByUser)
		{
			AudioManager.Instance.ChangeAudioEffectSetting();
		}
		else
		{
			isAudioEffectChangedByUser = true;
		}
	}

	//change quality settings like mobile high/low end devices and PC
	public void ChangeQualitySetting(int index)
	{
		// As with controls, only the toggle turned on applies a quality level.
		if(qualityOptionsToggleList[index].isOn)
		{
			AudioManager.Instance.playClickEffect();
			qualityManager.SetQualitySettings(index);
		}
	}
}
