using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stores the engine and compartment objects of a train.
/// </summary>
public class TrainPoints : MonoBehaviour {

    public List<GameObject> train_points = new List<GameObject>();//to store the engine and compartments
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
