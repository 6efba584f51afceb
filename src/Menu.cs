/*
 * Draws the main menu with Unity's immediate-mode GUI: a background, the title, an overlay, music
 * and sound toggles, a start button and a store link button. Music and sound settings live in
 * PlayerPrefs as the strings "True" and "False". Escape sets the static isQuit flag, which
 * replaces the whole menu with a quit confirmation. Update reads MusicOn every frame to enable or
 * disable the attached AudioSource, so a toggle takes effect on the next frame.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour
{
	public Texture musicOnText;
	public Texture musicOffText;
	
	public Texture texSoundOn;
	public Texture texSoundOff;
	
	public Texture texQuit;
	
	public Texture gameTitle;
	
	public Texture BackgroundTexture;
	
	public Texture soundPop;
	public Texture closebuttondialog;
	public GUISkin mySkin;
	
	/// <summary>
	/// Captured once when the component is created, so layouts using SW and SH do not follow later
	/// resolution changes, unlike rects that read Screen directly.
	/// </summary>
	private float SW = Screen.width;
	private float SH = Screen.height;
	
	private bool soundSetting = false;
	public static bool  isQuit;
	
	
	private bool istexTryMe=true;
	
	Rect rectTryMe = new Rect(0,Screen.height - Screen.height * .256f , Screen.height * .256f,Screen.height * .256f);
	
	public AudioClip buttonClick;
	
	public bool closeDialog=true;
	
	
	
	void loadDisplayAd(){
	}
	
	void  Start (){
		
		Time.timeScale= 1;
		
		// Any value other than exactly "False", including a first run with no stored key, is
		// rewritten as "True", so later checks only ever see these two strings.
		if(PlayerPrefs.GetString("MusicOn")=="False"){
			PlayerPrefs.SetString("MusicOn","False");
			PlayerPrefs.Save();
		}
		else{
			PlayerPrefs.SetString("MusicOn","True");
			PlayerPrefs.Save();
		}
		
		if(PlayerPrefs.GetString("SoundOn")=="False"){	
			PlayerPrefs.SetString("SoundOn","False");
			PlayerPrefs.Save();
		}
		else{
			PlayerPrefs.SetString("SoundOn","True");
			PlayerPrefs.Save();
		}
		LoadMyResources();
	}
	
	void  Update (){
		if(Input.GetKeyDown(KeyCode.Escape))
			isQuit = true;
		
		if(PlayerPrefs.GetString("MusicOn")=="True"){
			audio.enabled=true;
		}
		
		// With the values kept to these two strings, exactly one of these two checks matches.
		if(PlayerPrefs.GetString("MusicOn")=="False"){
			audio.enabled=false;
		}
		
	}
	
	
	void  OnGUI (){
		
		GUI.skin = mySkin;  //sets skin for all the gui
		
		GUI.DrawTexture(new Rect(SW*.68f,SH*.1f,SW*.2f,SH*.23f),BackgroundTexture);
		
		GUI.DrawTexture(new Rect(.25f  * Screen.width  , .1f   * Screen.height , .6f  * Screen.width  , .3f   * Screen.height),gameTitle);
		
		GUI.DrawTexture(new Rect(0,0,SW,SH),soundPop);
		
		if(isQuit){
			
			GUI.DrawTexture(new Rect( SW*.25f , SH*.3f , SW*.5f , SH*.421f),texQuit);
		
			// Buttons have an empty label and take their look from the skin's custom style. The
			// first acts as Yes and quits, the second cancels.
			if(GUI.Button(new Rect( SW*.30f, SH*.56f, SH*.133f, SH*.065f ), string.Empty,mySkin.customStyles[0])){
				Application.Quit();
			}
	
			if(GUI.Button(new Rect( SW*.62f, SH*.56f, SH*.125f, SH*.065f ), string.Empty,mySkin.customStyles[0])) {
				isQuit = false;  //for cancel button
			}
			
			print("Yes button clicked");
		}
		else{
			
				 // Each toggle shows the texture for its current state, and a click flips the
				 // stored string and saves at once. The click sound plays only when turning a
				 // setting on.
				 if(PlayerPrefs.GetString("MusicOn")=="True"){
				   if(GUI.Button(new Rect(SW * .06f,SH * .7f,SW * .21f,SH * .11f),musicOnText,mySkin.customStyles[0])){
						PlayerPrefs.SetString("MusicOn","False");
						PlayerPrefs.Save();
				 }
			}
			else{
				if(GUI.Button(new Rect(SW * .06f,SH * .7f,SW * .21f,SH * .11f),musicOffText,mySkin.customStyles[0])){
						audio.PlayOneShot(buttonClick);
						PlayerPrefs.SetString("MusicOn","True");
						PlayerPrefs.Save();
				  }	
			}
			
				 if(PlayerPrefs.GetString("SoundOn")=="True"){
				   if(GUI.Button(new Rect(SW * .06f,SH * .56f,SW * .21f,SH * .11f),texSoundOn,mySkin.customStyles[0])){
						PlayerPrefs.SetString("SoundOn","False");
						PlayerPrefs.Save();
				  }
			}
			else{
				  if(GUI.Button(new Rect(SW * .06f,SH * .56f,SW * .21f,SH * .11f),texSoundOff,mySkin.customStyles[0])){
						audio.PlayOneShot(buttonClick);
						PlayerPrefs.SetString("SoundOn","True");
						PlayerPrefs.Save();
				}
			}
				   
				  // The && short-circuits, so once closed this button is no longer drawn at all.
				  if(closeDialog && GUI.Button(new Rect(SW*.73f,SH*.21f,SW*.04f,SH*.06f),string.Empty,mySkin.customStyles[0])) {
						  closeDialog=false;
						  soundSetting=false;
				  }
		  
				  // The coroutine starts the activity indicator before LoadLevel, so the indicator
				  // shows while build scene 2 loads.
				  if(GUI.Button(new Rect(SW * .06f,SH * .25f,SW * .18f,SH * .11f), string.Empty,mySkin.customStyles[1])){
						if(PlayerPrefs.GetString("SoundOn")=="True")
							audio.PlayOneShot(buttonClick);
						// Starts the activity indicator before loading build scene 2, the gun demo.
						StartCoroutine(Load());
						Application.LoadLevel(2);
						print ("adds");
				  }
		  
				  if(GUI.Button(new Rect(SW * .06f,SH * .4f,SW * .18f,SH * .11f),string.Empty,mySkin.customStyles[2])){
					if(PlayerPrefs.GetString("SoundOn")=="True")
						audio.PlayOneShot(buttonClick);
					
					// Skips opening the store page when running in the Windows editor.
					if(Application.platform!=RuntimePlatform.WindowsEditor){
						Application.OpenURL("https://play.google.com/store/search?q=pelnoto&c=apps&hl=en");
					}
						
				  }
		}  //end of else
	}
	
	void  LoadMyResources (){
		closebuttondialog = (Texture)Resources.Load("close",typeof(Texture));
	}
	
	IEnumerator Load(){
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
		// A zero wait only yields once after the indicator has started.
		yield return new WaitForSeconds(0f);
	}
		 
}
