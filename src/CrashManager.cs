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
        GameObject go1 = null;
        if (go==null)
        {
            go1 = Game.player;
        }
        else
        {
            go1 = go;
        }
        
        GameObject go2 = go1.transform.parent.gameObject;

        MeshRenderer[] allMeshesOfTrain = go2.GetComponentsInChildren<MeshRenderer>();
        SplineWalkerDistance[] splineWalkers = go2.GetComponentsInChildren<SplineWalkerDistance>();
        TrackItem[] trackItems = go2.GetComponentsInChildren<TrackItem>();
        PhysicalPosition[] physicalPositions = go2.GetComponentsInChildren<PhysicalPosition>();
        TrainController[] cc = go2.GetComponentsInChildren<TrainController>();
        CompartmentController[] compstrolr = go2.GetComponentsInChildren<CompartmentController>();
        Rigidbody[] rb = go2.GetComponentsInChildren<Rigidbody>();
        // Removes the old rigidbodies and turns off the train and track scripts first, so the
        // pieces given new physics below do not clash with them or get moved along the spline. A
        // piece that has a rigidbody already (as after an earlier crash) keeps it: the removal waits
        // for the end of the frame, so a new one could not be added beside it.
        for (int aa = 0; aa < rb.Length; aa++)
        {
            if (rb[aa].GetComponent<MeshRenderer>() == null)
                Destroy(rb[aa]);
        }
        for(int j=0; j <compstrolr.Length; j++)
        {
            compstrolr[j].enabled = false;
        }
        for (int d = 0; d < cc.Length; d++)
        {
            cc[d].enabled = false;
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
