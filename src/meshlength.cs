/*
 * Stores the renderer's world-space bounds width along X in mylength at start.
 */
using UnityEngine;

public class meshlength : MonoBehaviour 
{
	public float mylength;
  
  void Start()
  {

    Bounds bounds = GetComponent<Renderer>().bounds;
    mylength = bounds.size.x;

  }
}
