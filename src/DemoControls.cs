using UnityEngine;
using System.Collections;

public class DemoControls : MonoBehaviour {
	public GameObject[] GunModels;
	public Material[] SceneGrounds;
	public Color[] SceneSkyColors;
	public GameObject Gangsters;
	public GameObject Officers;
	
	public GameObject groundObject;
	
	public GUIText nameGuitext;
	public GUIText titleGuitext;
	public GUIText rpmGuitext;
 	
	public GUIText accuracyText;
	
	public GUIText reactionSpeedText;
	
	public string[] reactionStrings;//names for reaction speed strings (shown in the reaction speed gui text on screen)
	
	public static float allShots;
	public static float allHits;
    
	private GameObject activeGun;

	void Start(){
		SetGun(0);	//sets the first gun in the array as default
	}
	
	
	private UnityScript.Lang.Array reactionsArray = new UnityScript.Lang.Array();  //container for all reaction times
	/// <summary>
	/// param indexes reactionStrings. The newest entry goes to the front, and after five seconds
	/// Pop drops the last one, which is the oldest entry still shown.
	/// </summary>
	public IEnumerator DisplayReactionSpeed(int param){//on screen display of player reaction speed after each shot.Accesed from reactionobjects
	
	reactionsArray.Unshift(reactionStrings[param] + "\n");  //adds reaction strings to the top of the array. This is how we display multiple events (shots) on the screen instead of just one
	
	yield return new WaitForSeconds(5.0f);   //waits 5 seconds doing nothing
	
		// The array may already be empty if SetMode cleared it during the wait.
		if(reactionsArray.length>0)   //checks that there is no error
			reactionsArray.Pop();   //removes the last element in the array (which is the very first reaction displayed after it's being on screen for 5 seconds)
	}
	

	private bool maintenanceMode=true;   //flag for maintanance mode
	/// <summary>
	/// false starts accuracy mode and resets its counters. true hides those texts and sends
	/// ResetTarget with 0 to every ShootingTarget object.
	/// </summary>
	public void SetMode(bool param){  //maintanence or accuracy
		maintenanceMode=param;
		if(!param){  //setts accuracy mode guis on
			allShots=0;
			allHits=0;
			accuracyText.text="Accuracy: N/A";
			reactionsArray.Clear();  //clears the reaction times gui array
			accuracyText.gameObject.active = true;
            reactionSpeedText.gameObject.active = true;
		}else{  //sets accuracy mode guis off and broadcasts a message called reset target with param 0 to all shooting targets in the scene
			accuracyText.gameObject.active = false;
            reactionSpeedText.gameObject.active = false;
            GameObject[] targets = GameObject.FindGameObjectsWithTag("ShootingTarget");
            foreach(GameObject target in targets)
                target.BroadcastMessage("ResetTarget",0,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// Gun Select buttons and gun info from gun data
	void OnGUI() {
        GUI.Label(new Rect(70,385,150,30), "SELECT GUN MODEL:");
		if(GUI.Button(new Rect(70,410,150,50), "Anti Bandit Gun")) {
			SetGun (0);
			SetScene (0);
		}
		if(GUI.Button(new Rect(70,470,150,50), "Chicago Typewriter")) {
			SetGun (1);
			SetScene (1);
		}
		if(GUI.Button(new Rect(70,530,150,50), "Trench Broom")) {
			SetGun (2);
			SetScene (2);
		}
		
		if(activeGun)
		{
			TommyGun_action scrpt = activeGun.GetComponent<TommyGun_action>();
				rpmGuitext.text = scrpt.rpmCount.ToString();
				nameGuitext.text = scrpt.GunName;
				titleGuitext.text = scrpt.GunTitle;
		
		}
		
		// Example: 3 hits of 4 shots shows "Accuracy: 75.0 %". With no hits the previous text
		// stays.
		if(allHits>0 && allShots>0)
		accuracyText.text="Accuracy: " + (allHits/allShots*100).ToString("F1") + " %";//setts the accuracy percentage on the screen based on shots fired and hits
		// Caps hits at shots so the percentage drawn next frame is at most 100.
		if(allHits>allShots) allHits=allShots;
		
		if(!maintenanceMode){//on screen display of player reaction speed after each shot
			string reacionstringsSum="";
			for(int i=0;i<reactionsArray.length;i++)
				if(i==0)reacionstringsSum+=">>> " + reactionsArray[i].ToString();
					  else reacionstringsSum+=reactionsArray[i].ToString();  //shows the arrow symbol only on the most recent reaction time
					  
			reactionSpeedText.text = "ReactionTime: \n" + reacionstringsSum;
		}
	}
	
    /// <summary>
    /// param must be a valid index into GunModels. The camera moves to the first MainCamSlot found,
    /// and the shot counters are reset.
    /// </summary>
    public void SetGun(int param){
       GameObject camSlot = GameObject.FindWithTag("MainCamSlot");
	   Camera.mainCamera.transform.parent=camSlot.transform;  //parents the camera to the gun slot in the gun you choose
	   Camera.mainCamera.transform.localPosition=new Vector3(0,0,0);
	   Camera.mainCamera.transform.localRotation=Quaternion.Euler(0,0,0);
       if (activeGun) {
           Destroy(activeGun.gameObject);
       }

       // The new gun spawns at the world origin, turned 135 degrees about Y.
       activeGun = (GameObject)Instantiate(GunModels[param], new Vector3( 0f, 0f, 0f), Quaternion.Euler(new Vector3(0,135,0)));
	   
		allHits=0;//reset the accuracy when you change gun
		allShots=0;
		accuracyText.text="Accuracy: N/A";
    }
    
    /// <summary>
    /// param must index both SceneGrounds and SceneSkyColors. Scenes 0 and 1 show Gangsters; any
    /// other shows Officers.
    /// </summary>
    public void SetScene(int param){
		groundObject.renderer.material = SceneGrounds[param];//changes ground material
		Camera.mainCamera.backgroundColor = SceneSkyColors[param];	//changes sky color
		if(param==0 || param==1){
			Gangsters.SetActiveRecursively(true);	//changes enemy models
			Officers.SetActiveRecursively(false);
		}
		else{
			Gangsters.SetActiveRecursively(false);
			Officers.SetActiveRecursively(true);
		}
	}
	
	void Update(){
	}
}
