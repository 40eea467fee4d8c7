/*
 * Holds public percentage values and CoachModel references; it has no methods.
 */
using UnityEngine;

public class CoachData : MonoBehaviour {

	public int[] percentage;
	public CoachModel[] coachmodel;
}
