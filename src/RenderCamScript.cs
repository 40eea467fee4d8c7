/*
 * Drives a secondary camera that shows the train the player is waiting on. Start waits for
 * Game.player and Game.inputController, then runs RenderCamCoroutine every 2 seconds. When the
 * player is stopped behind a dependant train, with no path or with a red signal near ahead, it
 * calls SetTarget on the last train in the dependency chain with the view on; otherwise it
 * retargets this object with the view off. SetTarget flies the shared Game.RenderCamTarget over a
 * raised midpoint and reparents it, and RenderCamDraw shows or hides the view. Update handles
 * clicks on the switch and minimise colliders, and RenderCamRefresh frames the blocking train from
 * above or from the cab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class RenderCamScript : MonoBehaviour 
{	
	/// <summary>
	/// Starts true so the first blocking check always retargets; it is cleared after that and by
	/// the view switch.
	/// </summary>
	private bool is_render_view = true;
	public RenderCamView view_state = RenderCamView.aerial;
	public RenderCamView previous_state = RenderCamView.aerial;
	public bool isRenderCamActive = false;
    public GameObject RenderCamButton;
    public Button RenderCam_Btn;
    
    private Ray r;
	private RaycastHit hitinfo;
	/// <summary>
	/// Keeps Update idle until Start has finished initialising.
	/// </summary>
	private bool isRunning = false;
    public GameObject rendercam;
    /// <summary>
    /// Start point of the camera-target flight in SetTarget.
    /// </summary>
    private GameObject previousTarget = null;
    /// <summary>
    /// Stays null until the first SetTarget, which takes the no-flight branch.
    /// </summary>
    private GameObject currentTarget = null; 
	/// <summary>
	/// Rebuilt on each blocking check; RenderCamRefresh reads its last entry, so it needs at least
	/// one.
	/// </summary>
	private List<GameObject> dependantTrainsList = new List<GameObject>();

    IEnumerator Start()
	{
		isRunning = false;
        RenderCamButton.SetActive(false);
        rendercam.GetComponent<Camera>().enabled = false;
		isRenderCamActive = false;
        previousTarget = null;
        currentTarget = null;
        
        while(Game.player == null)
		{
			yield return null;
		}

		while(Game.inputController == null)
		{
			yield return null;
		}

        yield return null;
		yield return null; //waitFrame two frames
	
        RenderCamInit();
       
        isRunning = true;

        RenderCam_Btn.onClick.AddListener(() => { Rendercam_btns(); });
       
       // currentTarget is null here, so the target is parented to this object and rendercam is
       // left inactive. The RenderCamDraw(true) call inside also stops the player train.
       StartCoroutine(SetTarget(this.gameObject, false)); //init setting target
       
       StartCoroutine(RenderCamCoroutine());
		
	}

    public void RenderCamInit()
    {
        rendercam.GetComponent<Camera>().fieldOfView = 76.5f;
        rendercam.transform.FindChild("renderBottom").transform.localPosition = new Vector3(0, -0.713f, 0.91f);
        rendercam.transform.FindChild("renderTop").transform.localPosition = new Vector3(0, 0.564f, 0.909f);
    }

	void Update()
	{
        // Any exception inside is caught, and only its stack trace is logged.
        try
        {
            if (isRunning)
            {
                // Click handling only runs while the render camera object is active in the
                // hierarchy.
                if (Game.RenderTrainCamParent != null && rendercam.activeInHierarchy)
                {
                    // disabling sound of other trains , keep the sound of current target train
                    if (currentTarget != null && currentTarget != Game.player && currentTarget.GetComponent<AITrainManager>())
                    {
                        // Sound is only switched on for the current AI target here; the player
                        // train is excluded.
                        currentTarget.GetComponent<AITrainManager>().soundActive = true;
                    }

                    if (Input.GetMouseButtonDown(0))
                    {
                        // The ray comes from the render camera, so clicks are tested against what
                        // that camera shows.
                        r = rendercam.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(r, out hitinfo))
                        {
                            // Objects are looked up by name on every click and compared by
                            // reference with the hit collider's object.
                            if ((hitinfo.collider.gameObject == GameObject.Find("RenderCamSwitch")))
                                RenderCamButtonSwitch();

                            if ((hitinfo.collider.gameObject == GameObject.Find("minimize")))
                            {
                                // Only the Camera component is disabled and the object stays
                                // active; Rendercam_btns turns the camera back on.
                                rendercam.GetComponent<Camera>().enabled = false;
                                RenderCamButton.SetActive(true);
                            }
                        }
                    }

                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.StackTrace.ToString());
        }
	}

	public IEnumerator RenderCamCoroutine()
	{
		while(true)
		{
			yield return new WaitForSeconds(2f);

			bool signalRedCheck = false;
            // Red only when a path is selected and stored track item 3 is a red signal more than 0
            // and less than 300 units ahead.
            if (Game.playerTrainManager.trainController.pathFinder.selected_path != null && Game.playerTrainManager.stored_track_item[3] != null && Game.playerTrainManager.stored_track_item[3].GetComponent<SignalController>().state == SignalState.Red 
                && 	Game.playerTrainManager.dist_to_trackitem[3] < 300f && Game.playerTrainManager.dist_to_trackitem[3] > 0)
				signalRedCheck = true;

            if (Game.playerTrainManager.trainController.pathFinder.dependantTrain != null)
            {
                if (Game.playerTrainManager.trainController.pathFinder.selected_path == null || signalRedCheck)
                {
                    // The chain is only examined once the player's speed is exactly zero.
                    if(PlayerTrainManager.speed == 0)
                    {
                        dependantTrainsList.Clear();
                        GameObject train = Game.playerTrainManager.trainController.pathFinder.dependantTrain.gameObject;
                        dependantTrainsList.Add(train);
                        // Follows dependantTrain links. If the player waits on A, A on B and B on
                        // A, the list is [A, B]; the loop stops on the repeat, and B is the
                        // target.
                        while (train.GetComponent<TrainPathFinder>().dependantTrain != null)
                        {
                            train = train.GetComponent<TrainPathFinder>().dependantTrain.gameObject;
                            if (!dependantTrainsList.Contains(train))
                                dependantTrainsList.Add(train);
                            else
                            {
                                break;
                            }
                        }
                        for (int i = 0; i < dependantTrainsList.Count; i++)
                        {
                            Debug.Log("dependantTrainsList" + i + "\t" + dependantTrainsList[i].name);
                        }
                        if (dependantTrainsList.Count >= 1)
                            Game.camTargetCount.text = "waiting for " + dependantTrainsList[dependantTrainsList.Count - 1].name;

                        // Retargets only when the chain's end has changed, or on the first check.
                        if (currentTarget != dependantTrainsList[dependantTrainsList.Count - 1].gameObject || is_render_view)
                        {
                            StartCoroutine(SetTarget(dependantTrainsList[dependantTrainsList.Count - 1], true));
                            is_render_view = false; //reset
                        }
                        // Skips the switch back to this object, so the view stays on the blocking
                        // train.
                        continue;
                    }
                }
            }
			if (rendercam.activeInHierarchy)
            {
				// SetTarget does nothing when this object is already the target, so repeating this
				// every tick has no effect once the camera is back.
				StartCoroutine (SetTarget (this.gameObject, false));
			} else
				Game.camTargetCount.text = " ";

		}
           
	}

    public void RenderCamButtonSwitch()
    {
        // Ignored while minimised, because the Camera component is then disabled.
        if(rendercam.GetComponent<Camera>().enabled)
        {
            if (view_state == RenderCamView.aerial)
            {
                view_state = RenderCamView.cabin;
            }
            else
            {
                view_state = RenderCamView.aerial;
            }
            RenderCamRefresh(view_state);
			// After this, the next check retargets only if the blocking train changes.
			is_render_view = false;
        }
    }

	public void RenderCamRefresh(RenderCamView _viewState)
	{
       if(rendercam.GetComponent<Camera>().enabled)
		{
			if(_viewState == RenderCamView.aerial)
			{
				// Aerial view follows the last listed train from 50 units up and 0.1 back, which
				// is nearly overhead; that train needs an AITrainManager.
				currentTarget = dependantTrainsList[dependantTrainsList.Count - 1].gameObject;
				rendercam.GetComponent<SmoothFollow>().target = currentTarget.transform;
				rendercam.GetComponent<SmoothFollow>().height = 50f; 
				rendercam.GetComponent<SmoothFollow>().distance = 0.1f;
                if (currentTarget.GetComponent<AITrainManager>().expressName != null)
                {
                    // Shows the express name without its last character.
                    Game.RenderCamText.text = "Aerial view - " + currentTarget.GetComponent<AITrainManager>().expressName.Substring(0, currentTarget.GetComponent<AITrainManager>().expressName.Length - 1);
                }

					
			} else {
				currentTarget = dependantTrainsList[dependantTrainsList.Count - 1].gameObject;
				// Cab view follows the child "campos1" of the first child of the train's parent,
				// from 3 units back and 1 up.
				rendercam.GetComponent<SmoothFollow>().target = currentTarget.transform.parent.GetChild(0).transform.FindChild("campos1").transform;
				rendercam.GetComponent<SmoothFollow>().distance = 3f;
				rendercam.GetComponent<SmoothFollow>().height = 1f;
                if (currentTarget.GetComponent<AITrainManager>().expressName != null)
                {
                    Game.RenderCamText.text = "Onboard view - " + currentTarget.GetComponent<AITrainManager>().expressName.Substring(0, currentTarget.GetComponent<AITrainManager>().expressName.Length - 1);
                }

                    
            }
			view_state = _viewState;
		}
	}
	public IEnumerator SetTarget(GameObject mytarget, bool on_or_off)
	{

		// First call only: the target is attached directly, with no flight, and the flag sets
		// visibility.
		if(currentTarget == null)
		{
			StartCoroutine(RenderCamDraw(true));
			currentTarget = mytarget;
			Game.RenderCamTarget.transform.parent = currentTarget.transform;
			Game.RenderCamTarget.transform.localPosition = Vector3.zero;
			Game.RenderCamTarget.transform.localEulerAngles = Vector3.zero;
			rendercam.SetActive(on_or_off);
			isRenderCamActive = on_or_off;
		} else
		{
			if(currentTarget != mytarget)
			{
				// If the view is hidden, it is shown first and given 1.5 seconds before the
				// flight.
				if(!rendercam.activeInHierarchy)
				{
					StartCoroutine(RenderCamDraw(true));
					yield return new WaitForSeconds(1.5f);
				}

				previous_state = view_state; // saving last state 
				previousTarget = currentTarget;
				// This also sets currentTarget to the last listed train, which the next line
				// overrides with mytarget.
				RenderCamRefresh(RenderCamView.aerial); // setting to default view
						
				currentTarget = mytarget;
				
				float upHeight = Vector3.Distance(previousTarget.transform.position , currentTarget.transform.position ) / 5f; // Modifiable
				// Halfway in x and z, 130 above the new target. For example, (0,10,0) to
				// (200,10,100) gives (100,140,50).
				Vector3 midpoint = new Vector3(	(previousTarget.transform.position.x + currentTarget.transform.position.x) / 2,
				                               currentTarget.transform.position.y + 130f, // Increasing Height
				                               (previousTarget.transform.position.z + currentTarget.transform.position.z) / 2);
				
				// Returning to this object skips the flight and snaps straight to it.
				if(mytarget != this.gameObject)
				{
					float lerpfloat = 0f;
					// Advances 0.04 per frame, so each leg takes about 25 frames whatever the
					// frame rate. Both ends are read every frame, so moving trains are tracked.
					while(lerpfloat < 1f)
					{
						yield return null;
						Game.RenderCamTarget.transform.position = Vector3.Lerp(previousTarget.transform.position , midpoint, lerpfloat);
						lerpfloat += 0.04f;
					}
					
					lerpfloat = 0f;
					while(lerpfloat < 1f)
					{
						yield return null;
						Game.RenderCamTarget.transform.position = Vector3.Lerp(midpoint , currentTarget.transform.position, lerpfloat);
						lerpfloat += 0.04f;
					}
				}
								
				// Reparenting at zero offset also corrects the last lerp step, which stops just
				// short of 1.
				Game.RenderCamTarget.transform.parent = currentTarget.transform;
				Game.RenderCamTarget.transform.localPosition = Vector3.zero;
				Game.RenderCamTarget.transform.localEulerAngles = Vector3.zero;
				
				//second phase
				if(!on_or_off)
				{
					// When turning the view off, the target stays on the new object for 1.5
					// seconds before hiding.
					yield return new WaitForSeconds(1.5f);
					StartCoroutine(RenderCamDraw(false));
				}
			}
		}
		yield return null;
	}

	/// <summary>
	/// Runs synchronously up to its final yield, so callers see its effects as soon as
	/// StartCoroutine returns.
	/// </summary>
	public IEnumerator RenderCamDraw(bool isDraw)
    {
		if(isDraw)
		{
			rendercam.SetActive(true);
			Game.inputController.accbrakecontrols.HideorShowAccelerator(false);
			isRenderCamActive = true;
            rendercam.GetComponent<Camera>().enabled = true;
			
			//notification
			Game.messagingSystem.PathFound(false);
			// The banner is shown or hidden only when the stored "showAd" value is 1.
			if (PlayerPrefs.GetInt("showAd") == 1) UIManager.adObject.bannerShow();
		} else
		{
			rendercam.SetActive(false);
			if (PlayerPrefs.GetInt("showAd") == 1) UIManager.adObject.bannerHide();
			Game.inputController.accbrakecontrols.HideorShowAccelerator(true);
			isRenderCamActive = false;
			RenderCamButton.SetActive(false);
			Game.messagingSystem.PathFound(true);
			
			//getting ready to drive
			Game.camTargetCount.text = string.Empty;
        }

        // Both showing and hiding zero the static speed and put the player train into the stopping
        // state.
        PlayerTrainManager.speed = 0;
        Game.playerTrainManager.state = PlayerState.stopping;
        Game.playerTrainManager.SpeedChangeFunc(true);
        yield return null;
    }
	public void Rendercam_btns()
    {
        // Undoes the minimise action in Update.
        rendercam.GetComponent<Camera>().enabled = true;
        RenderCamButton.SetActive (false);
    }
}
