using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class GestapoOfficer : MonoBehaviour
{//A variable in the root properties script - Hierarhy with the properties
    public int currentDamage;
    public int damageLimit = 10; //When the Boss is hit more than limit, it drops off his chair
    private int damageEffect;
    private bool killed;
    private HingeJoint HJoint; //Hinge joint for the GestapoOfficer, because he is sitted on his chair
    private Texture2D originalTexture;
    
    private float timer;
    private bool timerActive;

    private bool initalized;

    public virtual void Start()
    {
        originalTexture = renderer.material.mainTexture as Texture2D; //Get the main texture of the gangster boss
        Texture2D tempTexture = Instantiate(renderer.material.mainTexture) as Texture2D; //Get a copy of renderer 
        renderer.material.mainTexture = tempTexture;
        HJoint = transform.GetComponent("HingeJoint") as HingeJoint; //Get the HJoint component
    }
    
    public virtual void FixedUpdate()
    {
        if (timerActive == true) timer += Time.deltaTime;
    }//The timer for response time

    public virtual void HitDistance(float distance)
    {
        damageEffect = (int)(distance / 4);
    }
    
    public virtual void ApplyDamage(string hit)
    {
        int inflictDamage;
        switch (hit)
        {
            case "Head":
                // The head damage is the limit divided by 1.5 and truncated, less the distance
                // penalty; with limit 10 that is 6, so one head shot alone does not kill.
                inflictDamage = ((int)(damageLimit / 1.5f)) - damageEffect;
                if (DemoControls.allHits < DemoControls.allShots) DemoControls.allHits += 2.5f;
                break;
            case "Heart":
                // The head and heart accuracy bonuses are added only while hits trail shots, but
                // the body bonus of 0.5 is always added.
                if (DemoControls.allHits < DemoControls.allShots) DemoControls.allHits += 1.5f;
                inflictDamage = 10 / 2 - damageEffect;
                break;
            default:
                DemoControls.allHits += 0.5f;
                inflictDamage = damageLimit / 4 - damageEffect;
                break;
        }

        // Damage is floored at 0 so distant hits never heal the target.
        if (inflictDamage < 0) inflictDamage = 0;
        currentDamage += inflictDamage;
        // The killed flag makes the fall and respawn coroutine start only once, however many hits
        // land before the reset.
        if (currentDamage >= damageLimit && killed != true)
        {//If target is hitten more than it is limited - Death of the target
            killed = true;
            //By change the damper on the Hinge joint for little value, the entity target will dropped off
            // JointSpring is a struct, so it is copied, edited and assigned back for the change to
            // take effect.
            JointSpring tempSpring = HJoint.spring;
            tempSpring.damper = 0.5f;
            HJoint.spring = tempSpring;
            JointSpring tempBSpring = HJoint.spring;
            tempBSpring.targetPosition = -60; //Minus value for target position - REVERSED for the presentation
            HJoint.spring = tempBSpring;
            StartCoroutine(Finished()); //Coroutine for the respanw target
        }
    }
    
    public virtual IEnumerator Finished()
    {
        

        print("TIME: " + timer);
        // The reaction time is capped at 9 seconds and reported in whole seconds, which index the
        // GUI's reaction strings.
        if (timer > 9) timer = 9; //If the timer is above the maximum value, this will correct it

        // No time is reported on the first kill after start or ResetTarget, because the timer has
        // not been started by a respawn yet.
        if (initalized) //Broadcast message for the GUI object, have switch between two states 
        {
            //If the game object has already initalized
            GameObject GUIObject = GameObject.Find("/GUI");
            GUIObject.BroadcastMessage("DisplayReactionSpeed", (int)timer, SendMessageOptions.DontRequireReceiver);
         }
        initalized = true;

        // After 5 seconds the texture, damage, spring and timer go back to their starting state,
        // and the timer restarts to measure the next reaction.
        yield return new WaitForSeconds(5);//The target appears again after 5 seconds
        Destroy(renderer.material.mainTexture); //The shot copy is freed before a clean one is made
        renderer.material.mainTexture = originalTexture;
        Texture2D tempTexture = Instantiate(renderer.material.mainTexture) as Texture2D;
        renderer.material.mainTexture = tempTexture;
        currentDamage = 0;
        killed = false;
        
        JointSpring tempSpring2 = HJoint.spring;
        tempSpring2.damper = 0.1f; //Opoosite values, the target is UP on the Chair
        HJoint.spring = tempSpring2;
        JointSpring tempBSpring2 = HJoint.spring;
        tempBSpring2.targetPosition = 0;
        HJoint.spring = tempBSpring2;

        timer = 0; timerActive = true; //timer of real-time - Startup timer for real time reaction speed
    }
    
    public virtual void ResetTarget()
    {
        // Clearing initalized means the next kill reports no time and only rearms the timer.
        timerActive = false;
        timer = 0; //Just reserve in case K key
        initalized = false;
    } //Reseting of target health, if K key is pressed
}
