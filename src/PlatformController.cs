using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
public class PlatformController : MonoBehaviour {

    public Direction direction;
    public PlatformType platformType;
    public int station_id;
    public int platform_id;
    public PlatFormPosition platformPosition;

    public List<PlatformController> possible_targets;
    public List<int> possible_targets_ids = new List<int>();
    public bool IsPossible;
    // Use this for initialization

    IEnumerator Start()
    {
        while (Game.pathfinder == null)
        {
            yield return null;
        }
       while (GameController.trackManager == null)
        {
            yield return null;
        }
        GameController.trackManager.platforms.Add(this);
		int loop = Random.Range (1, 10);
		for (int i=0; i<loop; i++) {
			yield return null;
		}
		possible_targets = Game.pathfinder.getAllPossibleStations(this.GetComponent<TrackItem>(), direction);

        yield return null;
        // IsPossible shows that possible_targets has been filled.
        IsPossible = true;  
    }

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// Gathers station ids reachable through chains of targets and removes duplicates at the end.
    /// Each platform is followed once, so a cycle in the targets ends too.
    /// </summary>
    public void calculatePossibleTargets()
    { 
        HashSet<PlatformController> visited = new HashSet<PlatformController>();
        for(int i=0; i<possible_targets.Count; i++)
        {
            addPossibleTarget(possible_targets[i], visited);
        }
        possible_targets_ids = possible_targets_ids.Distinct().ToList();
    }
    private void addPossibleTarget(PlatformController _pc, HashSet<PlatformController> visited)
    {
        if (!visited.Add(_pc))
            return;
        possible_targets_ids.Add(_pc.station_id);
        for(int i = 0; i<_pc.possible_targets.Count; i++)
        {
            addPossibleTarget(_pc.possible_targets[i], visited);
        }
    }

}
