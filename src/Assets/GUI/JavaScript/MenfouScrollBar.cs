/*
 * Binds a Scrollbar to one setting picked by name. Start loads the stored value into the bar, and
 * Update writes the bar back whenever its rounded value differs.
 */
using UnityEngine;
using UnityEngine.UI;

// gere la barre de config
public class MenfouScrollBar : MonoBehaviour {
	public Scrollbar SensitivityBar;
	public string name;

	void Start () {
	
		if(name.Equals("AIM")){
			SensitivityBar.value=ShareData.getAIMSpeed()/50f;
			
		}
		if(name.Equals("SOUND")){
			SensitivityBar.value=ShareData.getSoundVolume()/50f;
			
		}
		if(name.Equals("GFX")){
			SensitivityBar.value=ShareData.gfx/4f;
		}
	}

	
	void Update () {
	if(name.Equals("AIM")){
		if(Mathf.Round(SensitivityBar.value*50f)!=ShareData.getAIMSpeed()) {
			ShareData.setAIMSpeed((int)Mathf.Round(SensitivityBar.value*50f));
			
		}
	}
	if(name.Equals("SOUND")){
		if(Mathf.Round(SensitivityBar.value*50f)!=ShareData.getSoundVolume()) {
			ShareData.setSoundVolume((int)Mathf.Round(SensitivityBar.value*50f));
			
		}
	}
	if(name.Equals("GFX")){
		// The bar maps to quality levels 0 to 3: a value of 0.9 gives 3.6, which rounds to 4 and
		// is capped at 3. Under 580 MB of memory the level is forced to 0.
		if(Mathf.Round(SensitivityBar.value*4f)!=ShareData.gfx) {
			ShareData.gfx=(int)Mathf.Round(SensitivityBar.value*4f);
			if(ShareData.gfx>3){
				ShareData.gfx=3;
			}
			if(SystemInfo.systemMemorySize < 580){
				ShareData.gfx=0;
			}
			QualitySettings.SetQualityLevel(ShareData.gfx);
		}
	}
	}
}
