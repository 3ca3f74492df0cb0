/*
 * Empty MonoBehaviour; Start and Update have no body.
 */
using UnityEngine;

public class TaskAchieveItem : MonoBehaviour
{
	void Start () {
		
	}
	
	void Update () {
		
	}
}
