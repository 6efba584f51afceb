/*
 * Serializable pair of 2D minimum and maximum limits, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class Boundary 
{
	public Vector2 min;
	public Vector2 max;

}
