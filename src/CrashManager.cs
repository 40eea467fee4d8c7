using UnityEngine;

public class CrashManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	  // The C key sets off a crash of the player's train.
	  if(Input.GetKeyDown(KeyCode.C))
        {
            CrashEffect(null);
        }
	}

    /// <summary>
    /// With no argument, crashes the train holding Game.player; the train root is the parent of the
    /// object given, so it must have one.
    /// </summary>
    public void CrashEffect(GameObject go = null )
    {
        GameObject crashed = null;
        if (go==null)
        {
            crashed = Game.player;
        }
        else
        {
            crashed = go;
        }
        
        GameObject train = crashed.transform.parent.gameObject;

        MeshRenderer[] allMeshesOfTrain = train.GetComponentsInChildren<MeshRenderer>();
        SplineWalkerDistance[] splineWalkers = train.GetComponentsInChildren<SplineWalkerDistance>();
        TrackItem[] trackItems = train.GetComponentsInChildren<TrackItem>();
        PhysicalPosition[] physicalPositions = train.GetComponentsInChildren<PhysicalPosition>();
        TrainController[] trainControllers = train.GetComponentsInChildren<TrainController>();
        CompartmentController[] compartmentControllers = train.GetComponentsInChildren<CompartmentController>();
        Rigidbody[] rigidbodies = train.GetComponentsInChildren<Rigidbody>();
        // Removes the old rigidbodies and turns off the train and track scripts first, so the
        // pieces given new physics below do not clash with them or get moved along the spline. A
        // piece that has a rigidbody already (as after an earlier crash) keeps it: the removal waits
        // for the end of the frame, so a new one could not be added beside it.
        for (int aa = 0; aa < rigidbodies.Length; aa++)
        {
            if (rigidbodies[aa].GetComponent<MeshRenderer>() == null)
                Destroy(rigidbodies[aa]);
        }
        for(int j=0; j <compartmentControllers.Length; j++)
        {
            compartmentControllers[j].enabled = false;
        }
        for (int d = 0; d < trainControllers.Length; d++)
        {
            trainControllers[d].enabled = false;
        }
        for (int i = 0; i < trackItems.Length; i++)
        {
            trackItems[i].enabled = false;
        }
        for (int a = 0; a < splineWalkers.Length; a++)
        {
            splineWalkers[a].enabled = false;
        }
      
        // Every mesh gets its own collider and rigidbody and flies off on its own: 50 upward, plus
        // 30 force and 10 torque to one side.
        for (int n= 0; n < allMeshesOfTrain.Length; n++)
        {
            allMeshesOfTrain[n].gameObject.AddComponent<BoxCollider>();
            if (allMeshesOfTrain[n].gameObject.GetComponent<Rigidbody>() == null)
                allMeshesOfTrain[n].gameObject.AddComponent<Rigidbody>();
            allMeshesOfTrain[n].gameObject.GetComponent<Rigidbody>().AddForce(50*Vector3.up);
            // Random.Range(1, 3) returns 1 or 2, so each piece goes right or left with even odds.
            if (Random.Range(1, 3) == 1)
            {
                allMeshesOfTrain[n].gameObject.GetComponent<Rigidbody>().AddForce(30 * Vector3.right);
                allMeshesOfTrain[n].gameObject.GetComponent<Rigidbody>().AddTorque(10 * Vector3.right);
            }
            else
            {
                allMeshesOfTrain[n].gameObject.GetComponent<Rigidbody>().AddForce(30 * Vector3.left);
                allMeshesOfTrain[n].gameObject.GetComponent<Rigidbody>().AddTorque(10 * Vector3.left);
            }
        }
        
    }
}
