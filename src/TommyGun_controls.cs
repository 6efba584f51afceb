using System;
using UnityEngine;

[Serializable]
public class TommyGun_controls : MonoBehaviour
{
    public bool moveByKeys = true;
    public bool moveByMouse;

    public string ExploreText;
    public string ActionText;
    
    public Transform SightCamSlot;

    private float P1; //timer 1
    private float P2;
    private float P3;

    TommyGun_action actionScript;

    public virtual void  Start ()
    {
        actionScript = GetComponent("TommyGun_action") as TommyGun_action;
    } //Execution of this function after the level has loaded
	
    public virtual void  OnGUI ()
    {
        GUI.color = Color.red; //Color of the GUI button that changes to the Action Mode, when moveByKeys is true
        if (moveByKeys)
        {
            if (GUI.Button(new Rect(70, 120, 150, 50), ">>> ACTION MODE"))
            {
                // The magazine coroutine runs only when no magazine is mounted, so entering action
                // mode with one fitted leaves it in place.
                if (actionScript.magazineIsMounted == false) StartCoroutine(actionScript.MagazineForAction()); //To remove Gun parts for maintenance
                actionScript.ToggleModeParts(false); //To disable 'collidors' for maintenance parts
                moveByKeys = false;
                moveByMouse = true;
                P1 = 0;
                actionScript.maintenanceMode = false;
                GameObject LookAndFeel = GameObject.Find("/GUI");
                // The GUI object is found by the root path /GUI; if it is absent, Find returns
                // null and this call throws.
                LookAndFeel.BroadcastMessage("SetMode", false, SendMessageOptions.DontRequireReceiver);
            } //Message for this function in the GUI object
            GUI.color = Color.white;
            GUI.Label(new Rect(70, 220, 150, 200), ExploreText); //GUILabel with LEFT / RIGHT mouse button info text
        }
        else
        { //For the ACTION mode
            GUI.color = Color.green;
            if (GUI.Button(new Rect(70, 120, 150, 50), "MAINTENANCE <<<"))
            {
                moveByKeys = true;
                moveByMouse = false;
                P1 = 0;
                actionScript.maintenanceMode = true;
                actionScript.ToggleModeParts(true); //For 'collidors' only for maintenance parts
                GameObject LookAndFeel = GameObject.Find("/GUI");
                LookAndFeel.BroadcastMessage("SetMode", true, SendMessageOptions.DontRequireReceiver);
                GameObject mainSlot = GameObject.FindWithTag("MainCamSlot");
                Camera.mainCamera.transform.parent = mainSlot.transform; //Get back to the main camera Slot - if was before in the Sight mode
                Camera.mainCamera.transform.localPosition = new Vector3(0, 0, 0);
                Camera.mainCamera.transform.localRotation = Quaternion.Euler(0, 0, 0);
            } //Go back to the maintenance mdoe
            GUI.color = Color.white;
            GUI.Label(new Rect(70, 200, 150, 200), ActionText);
            GUI.color = Color.red;
            if (GUI.Button(new Rect(70, 300, 150, 50), "SIGHT MODE [S]"))
            { //The simulation of sight of the gun
                GameObject mainSlot = GameObject.FindWithTag("MainCamSlot"); //The same behavior as before for maintenance
                if (Camera.mainCamera.transform.parent == mainSlot.transform)
                {
                    Camera.mainCamera.transform.parent = SightCamSlot;
                    Camera.mainCamera.transform.localPosition = new Vector3(0, 0, 0);
                    Camera.mainCamera.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                else { //Here is the switch between two camera slots
                    Camera.mainCamera.transform.parent = mainSlot.transform;
                    Camera.mainCamera.transform.localPosition = new Vector3(0, 0, 0);
                    Camera.mainCamera.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
            }
        }
        
        // The recoil toggle is drawn only in maintenance mode, so recoil can change only before
        // switching to action.
        if (actionScript.maintenanceMode == true) 
        actionScript.Recoil = GUI.Toggle(new Rect(70, 180, 100, 30), actionScript.Recoil, " USE RECOIL");
        //With the 'Toggle' or a checkBox you can simulate or not thre recoil of the submachineGun
    }
    public virtual void  Update ()
    {
        // P1 grows by 5 per second and is reset to 0 on each mode switch, so Lerp reaches its
        // target in about 0.2 seconds; after that it stays clamped at 1.
        P1 += Time.deltaTime * 5;
        if (!actionScript.maintenanceMode)
        {
            //The Lerp action fo the X and Z transformation - magazine hiding, DOWN and STRAIGHT  AHEAD
            // Each axis is written back through a copy because localPosition returns a struct;
            // setting its fields directly would change only the copy.
            Vector3 positionY = transform.localPosition; positionY.y = Mathf.Lerp(transform.localPosition.y, 0.05f, P1); transform.localPosition = positionY;
            Vector3 positionZ = transform.localPosition; positionZ.z = Mathf.Lerp(transform.localPosition.z, 0.2f, P1); transform.localPosition = positionZ;
        }
        else
        {//The Lerp action fo the X and Z transformation - magazine showing, UP and BACK
            // In maintenance mode the gun eases back to local y and z of 0, the opposite of the
            // action pose at y 0.05 and z 0.2.
            Vector3 positionY = transform.localPosition; positionY.y = Mathf.Lerp(transform.localPosition.y, 0, P1); transform.localPosition = positionY;
            Vector3 positionZ = transform.localPosition; positionZ.z = Mathf.Lerp(transform.localPosition.z, 0, P1); transform.localPosition = positionZ;
        }
        //Keys to control the pistol
        
        if (Input.GetKeyDown(KeyCode.Space))
        { //The Actuator behavior
            // ShootFullAuto is set only while a magazine is mounted, so Space with no magazine
            // still calls PullTrigger but without full auto.
            if (actionScript.magazineIsMounted) actionScript.ShootFullAuto = true; //For full auto mode
            actionScript.PullTrigger(); //Actuator action no.1
        }//The ShootFullAuto == true - simulate that pressing the left mouse button
        // Releasing Space starts the actuator reset coroutine, which pairs with the PullTrigger
        // call made on key down.
        if (Input.GetKeyUp(KeyCode.Space))
            StartCoroutine(actionScript.ResetActuator()); //Actuator action no.2
        // The S key works only outside maintenance mode, matching the SIGHT MODE button, which is
        // drawn only in action mode.
        if (Input.GetKeyDown(KeyCode.S) && actionScript.maintenanceMode == false) {
            GameObject mainSlot = GameObject.FindWithTag("MainCamSlot"); //Switch between sight and main camera slot
            // The camera toggles by its current parent: under the main slot it moves to
            // SightCamSlot, otherwise back; local position and rotation are zeroed so it sits
            // exactly on the slot.
            if (Camera.mainCamera.transform.parent == mainSlot.transform)
            {
                Camera.mainCamera.transform.parent = SightCamSlot;
                Camera.mainCamera.transform.localPosition = new Vector3(0, 0, 0);
                Camera.mainCamera.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                Camera.mainCamera.transform.parent = mainSlot.transform;
                Camera.mainCamera.transform.localPosition = new Vector3(0, 0, 0);
                Camera.mainCamera.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }

        
        if (moveByKeys)
        {
            // Keyboard axes are scaled to 5 degrees per frame for yaw in world space and 3 degrees
            // per frame for pitch in local space.
            float horizontal = Input.GetAxis("Horizontal") * 5;
            float vertical = Input.GetAxis("Vertical") * 3;
            transform.Rotate(0, horizontal, 0, Space.World);
            transform.Rotate(-vertical, 0, 0); //Using the Key input actions, Look at explore GUIText
        }
        else
            if (moveByMouse)
            { //This is the main move behavior for the action mode and the mouse position
            
            Vector2 vec = Input.mousePosition;
            float startAngle=0;
            
            if (actionScript.magazineIsMounted)
            {
                // P2 and P3 are opposing timers; resetting one each frame restarts its blend
                // whenever the magazine state flips, giving a 0.2 second swing of the left yaw
                // limit between 15 and 120 degrees.
                P2 = 0; P3 += Time.deltaTime * 5;
                startAngle = Mathf.Lerp(15, 120, P3);
            }//The main change of the Y axis rotation

            // If maintenance mode is on while the mouse mode is still active, neither branch runs
            // and startAngle stays 0.
            if (actionScript.magazineIsMounted == false && actionScript.maintenanceMode == false)
            {
                P3 = 0; P2 += Time.deltaTime * 5;
                startAngle = Mathf.Lerp(120, 15, P2);
            }

            if (actionScript.maintenanceMode == false)
            {
                // The mouse x maps linearly from startAngle at the left edge to 240 at the right;
                // with startAngle 15, mid screen gives 127.5 degrees.
                Vector3 angles = transform.eulerAngles; angles.y = Mathf.Lerp(startAngle, 240, vec.x / Screen.width); transform.eulerAngles = angles;
            }

            if (actionScript.maintenanceMode == false)
            {
                // Mouse y maps pitch from 25 at the bottom to -25 at the top, so mid screen gives
                // 0.
                Vector3 localAngles = transform.localEulerAngles; localAngles.x = Mathf.Lerp(25, -25, vec.y / Screen.height); transform.localEulerAngles = localAngles;
            }
            }
    }
	
}
