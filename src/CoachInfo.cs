/*
 * Gathers every CoachClass on this object and its children, inactive ones included, in Awake.
 */
using System;using UnityEngine;
public class CoachInfo : MonoBehaviour
{
	
	public CoachClass[] coachClass; //COACH CLASS	


	public static CoachInfo instance;
	
	void Awake ()
	{

		coachClass = GetComponentsInChildren<CoachClass> (true);
	
	}

}
