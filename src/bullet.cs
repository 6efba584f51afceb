/*
 * Prints a message when colliding with an object tagged Player.
 */
using UnityEngine;

public class bullet : MonoBehaviour
{
	public Transform TrailTransform;
	
	
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Player")
			print("player");
	}
}
