/*
 * Keeps four enemy prefabs present at fixed points in the scene. Start places one instance of
 * enemy1 to enemy4 at the objects named Enemy_Origin_pt1 to Enemy_Origin_pt4. Update checks each
 * of those four instances every frame, and once one is gone it schedules a matching TopEnemyInvoke
 * method four seconds later. The startInsEnemy1 to startInsEnemy4 flags pair with these slots, so
 * each slot has at most one respawn pending.
 */
using UnityEngine;


public class EnemySpawner : MonoBehaviour
{
	public GameObject enemy1;
	public GameObject enemy2;
    public GameObject enemy3;
	public GameObject enemy4;
	
	private GameObject enemyIns1;
	private GameObject enemyIns2;
	private GameObject enemyIns3;
	private GameObject enemyIns4;
	private GameObject enemyIns5;
	private GameObject enemyIns6;
	private GameObject enemyIns7;
	private GameObject enemyIns8;
    
	public bool startInsEnemy1=true;
	public bool startInsEnemy2=true;
	public bool startInsEnemy3=true;
	public bool startInsEnemy4=true;
	public bool startInsEnemy5=true;
	public bool startInsEnemy6=true;
	public bool startInsEnemy7=true;
	public bool startInsEnemy8=true;
	
	
	void  Start (){
		  // GameObject.Find matches the exact object name and returns null when nothing matches,
		  // so each origin object must exist in the scene or reading its transform fails.
		  enemyIns1 =  (GameObject) Instantiate(enemy1 , GameObject.Find("Enemy_Origin_pt1").transform.position , Quaternion.identity);

		  enemyIns2 =  (GameObject) Instantiate(enemy2 , GameObject.Find("Enemy_Origin_pt2").transform.position , Quaternion.identity);
	
		  enemyIns3 =  (GameObject) Instantiate(enemy3 , GameObject.Find("Enemy_Origin_pt3").transform.position , Quaternion.identity);
	
	      enemyIns4 =  (GameObject) Instantiate(enemy4 , GameObject.Find("Enemy_Origin_pt4").transform.position , Quaternion.identity);
	
	}

	 void  Update (){
	 
	  // Unity's == treats a destroyed object as null, so this fires once the enemy is destroyed.
	  // Clearing the flag stops Update from queueing another Invoke on every frame of the 4 second
	  // wait.
	  if(enemyIns1==null && startInsEnemy1==true){
		Invoke("TopEnemyInvoke1" , 4.0f);
	  	startInsEnemy1=false;
	  }
	  
	  if(enemyIns2==null && startInsEnemy2==true){
		Invoke("TopEnemyInvoke2" , 4.0f);
	  	startInsEnemy2=false;
	  }
	  
	  if(enemyIns3==null && startInsEnemy3==true){
		Invoke("TopEnemyInvoke3" , 4.0f);
	  	startInsEnemy3=false;
	  }
	  
	  if(enemyIns4==null && startInsEnemy4==true){
		Invoke("TopEnemyInvoke4" , 4.0f);
	  	startInsEnemy4=false;
	  }
   }

	 /// <summary>
	 /// Respawns at the same origin point and sets the flag again, so the next destruction is
	 /// detected.
	 /// </summary>
	 void TopEnemyInvoke1(){
		enemyIns1 =  (GameObject) Instantiate(enemy1 , GameObject.Find("Enemy_Origin_pt1").transform.position , Quaternion.identity);
		startInsEnemy1=true;
	}
	
	void TopEnemyInvoke2(){
		enemyIns2 =  (GameObject) Instantiate(enemy2 , GameObject.Find("Enemy_Origin_pt2").transform.position , Quaternion.identity);
		startInsEnemy2=true;
	}
	
	void TopEnemyInvoke3(){
		enemyIns3 =  (GameObject) Instantiate(enemy3 , GameObject.Find("Enemy_Origin_pt3").transform.position , Quaternion.identity);
		startInsEnemy3=true;
	}
	
	void TopEnemyInvoke4(){
		enemyIns4 =  (GameObject) Instantiate(enemy4 , GameObject.Find("Enemy_Origin_pt4").transform.position , Quaternion.identity);
		startInsEnemy4=true;
	}
}
