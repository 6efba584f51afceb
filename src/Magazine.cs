using System;
using UnityEngine;

[Serializable]
public class Magazine : MonoBehaviour
{
    public GameObject[] bulletSlots;

	public virtual void  Start (){} //Execution of this function immedialtelly after the scene is loaded because this is the attached Scrip to onscene magazine
	
	public virtual void  Update (){} //A function is called every frame

    public virtual void  EmptyMagazine ()
    { //Public function activated outside the actual class - TommyGun_action
        // Each slot is switched off with all of its children; a null entry in bulletSlots would
        // throw here.
        foreach (GameObject OSBullet in bulletSlots) OSBullet.SetActiveRecursively(false);
    } //Removing Off-Scene bullets from the mag!
	
    public virtual void  FillMagazine ()
    { //Public function activated outside the actual class - TommyGun_action
        // This restores every slot and its children, undoing EmptyMagazine.
        foreach (GameObject OSBullet in bulletSlots) OSBullet.SetActiveRecursively(true);
    } //Inserting Off-Scene bullets back to the mag!
	
}
