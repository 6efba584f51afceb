/*
 * Shows a full-screen splash texture, then loads build scene 1 after three seconds.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
	
	public Texture splashTexture;
	
	
	void  Start (){
	}
	
	void  OnGUI (){
		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),splashTexture);
		Invoke("LoadMenueScene" , 3f);
		
	} 
	
	void LoadMenueScene(){
		Application.LoadLevel(1);
	}
	
}
