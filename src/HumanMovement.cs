/*
 * Drives an animated passenger that waits for a spawn point, idles there, and can then walk to the
 * nearest door when boarding or leaving. Boarding uses the static possibleTargets list with its
 * position and rotation arrays, and leaving uses the "2" set. All instances share these lists, and
 * Update mirrors them into per-instance fields. The Animator integer "animint" selects the state,
 * 0 for idle and 1 for walking. After reaching a door the object deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class HumanMovement : MonoBehaviour {

	public Animator animator;
	public GameObject path;
	public string playingAnim;
	public GameObject[] checkpoints;
	private float speed;
	private bool increment;

	public bool isloaded;

	public GameObject target;
	/// <summary>
	/// Each static array runs parallel to its list, so entry i belongs to possibleTargets[i], or
	/// possibleTargets2[i] for the "2" arrays. MoveTowardsDoor indexes them the same way, so each
	/// array must be at least as long as its list.
	/// </summary>
	public static Vector3[] possibleTargetspos;
	public static  Vector3[] possibleTargetsrot;
	public static Vector3[] possibleTargetspos2;
	public static Vector3[] possibleTargetsrot2;
	public static System.Collections.Generic.List<GameObject> possibleTargets= new System.Collections.Generic.List<GameObject>();
	public static System.Collections.Generic.List<GameObject> possibleTargets2= new System.Collections.Generic.List<GameObject>();
	private Vector3 targetPos;
	private Vector3 targetRot;
	public float init_y;
	
	/// <summary>
	/// Update assigns these the same list objects as the static fields, not copies.
	/// </summary>
	public System.Collections.Generic.List<GameObject> possibleTargetsPublic= new System.Collections.Generic.List<GameObject>();
	public System.Collections.Generic.List<GameObject> possibleTargets2Public= new System.Collections.Generic.List<GameObject>();
	public GameObject point;
	

	public Coroutine movetowardsdoorCoroutine;
	public Coroutine movetowardsdoorCoroutineDetrain;
	public int type;

	void Start () {
		
		animator = GetComponent<Animator>();
		animator.speed = 1.5f;
		isloaded = false;
		// Walking speed is 0.5 units per second, independent of the 1.5 animator playback speed.
		speed = 0.5f;
        StartCoroutine(IdleHumanInit());
	}

	void Update () {
       
        if (possibleTargets.Count > 0)
        {
            possibleTargetsPublic = possibleTargets;
        }
        if (possibleTargets2.Count > 0)
        {
            possibleTargets2Public = possibleTargets2;
        }
	
	}

	void OnDestroy() {
		animator.SetInteger ("animint", 0);
		playingAnim = "idle";
		animator.speed = 0;
		animator.StopPlayback ();
	}

    IEnumerator IdleHumanInit() {

		yield return null;
		yield return null;
        Debug.Log("Init name\t" + this.name);
		// Waits frame by frame until other code assigns point, then snaps position and rotation to
		// it.
		while (point ==  null) {
			yield return null;	
		}
		this.transform.position = point.transform.position;
		this.transform.rotation = point.transform.rotation;
		yield return null;
		animator.SetInteger ("animint", 0);
		playingAnim = "idle";
		yield return null;	
	}

	/// <summary>
	/// Copies the chosen list and arrays into locals, so the nearest-door choice works on a
	/// snapshot of the shared data. At least one target is required, since index 0 seeds the
	/// search.
	/// </summary>
	public IEnumerator MoveTowardsDoor(bool entrain){	
		isloaded = true;
		System.Collections.Generic.List<GameObject> targetsNew= new System.Collections.Generic.List<GameObject>();
		Vector3[] targetsNewPos;
		Vector3[] targetsNewRot;
		if (entrain) {
			targetsNewPos = new Vector3[possibleTargets.Count];
			targetsNewRot = new Vector3[possibleTargets.Count];
			for (int a=0;a<possibleTargets.Count;a++){
				targetsNew.Add (possibleTargets[a]);
				targetsNewPos[a] = possibleTargetspos[a];
				targetsNewRot [a] = possibleTargetsrot [a];
			}
		} else {
			targetsNewPos = new Vector3[possibleTargets2.Count];
			targetsNewRot = new Vector3[possibleTargets2.Count];
			for (int a=0;a<possibleTargets2.Count;a++){
				targetsNew.Add (possibleTargets2[a]);
				targetsNewPos[a] = possibleTargetspos2[a];
				targetsNewRot [a] = possibleTargetsrot2 [a];
			}
		}
		
		float min = Vector3.Distance (this.transform.position,targetsNew[0].transform.position);
		target = targetsNew[0];
		targetPos = targetsNewPos[0];
		targetRot = targetsNewRot[0];
		for (int i=0;i<targetsNew.Count;i++){

			// The strict comparison keeps the earlier target on ties, so distances 3, 1, 1 pick
			// index 1.
			if(min > Vector3.Distance (this.transform.position,targetsNew[i].transform.position)){
				min = Vector3.Distance (this.transform.position,targetsNew[i].transform.position);
				target = targetsNew[i];
				targetPos = targetsNewPos[i];
				targetRot = targetsNewRot[i];
			}
		}
		if (entrain) {
            Debug.Log("target\t" + target.name + "\t" + this.name + "\tentrain");
		} else {
            Debug.Log("target\t" + target.name + "\t" + this.name + "\tdetrain");
		}

		Vector3 targetPosNochange = targetPos;
		// The first leg aims 0.41 to 0.6 units along the target's right axis from the stored
		// position, then the second leg goes to the stored position itself.
		targetPos = targetPos + target.transform.right * UnityEngine.Random.Range (0.41f, 0.6f);
		while (Vector3.Distance (this.transform.position, targetPos) > 0.1f){
			// Matching the goal height to the current height keeps the walk and the facing
			// direction horizontal.
			targetPos.y = transform.position.y;
			Quaternion rotationTarget = Quaternion.LookRotation((targetPos - transform.position).normalized);
			// Turning uses a lerp factor of deltaTime * 5, about 8 percent of the remaining angle
			// per frame at 60 frames per second.
			transform.rotation = Quaternion.Lerp(transform.rotation, rotationTarget, Time.deltaTime * 5f);
			this.transform.position = Vector3.MoveTowards (this.transform.position, targetPos, this.speed * Time.deltaTime);
			// The walk state is only set when it is not already active, so the animator is not
			// re-triggered every frame.
			if (animator.GetInteger("animint") != 1) {
				animator.SetInteger ("animint", 1);
				playingAnim = "walk";
			}
			yield return null;
		}
		targetPos = targetPosNochange;
		// The final leg ends within 0.2 units, while the offset leg needs 0.1.
		while (Vector3.Distance (this.transform.position, targetPos) > 0.2f){

			targetPos.y = transform.position.y;
			Quaternion rotationTarget = Quaternion.LookRotation((targetPos - transform.position).normalized);
			transform.rotation = Quaternion.Lerp(transform.rotation, rotationTarget, Time.deltaTime*5f);
			this.transform.position = Vector3.MoveTowards (this.transform.position, targetPos, this.speed * Time.deltaTime);
			if (animator.GetInteger("animint") != 1) {
				animator.SetInteger ("animint", 1);
				playingAnim = "walk";
			}
			yield return null;

		}
		this.gameObject.SetActive (false);
		yield return null;
	}
}
