using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Passengers at the stations. SetPeople puts a copy of the scene's "PeopleSample" on every child
/// point of a station's "people" object. At a stop, DeTrainPeople sends one passenger out of each
/// open door to the nearest of those points and EnTrainPeople walks the waiting ones to the
/// nearest open door (HumanMovement.possibleTargets, filled when the doors open).
/// </summary>
public class PeopleManager : MonoBehaviour {

    private GameObject peopleSample;
    private GameObject peopleRoot;
    private List<HumanMovement> waiting = new List<HumanMovement>();
    private List<HumanMovement> spawned = new List<HumanMovement>();

    void Start()
    {
        peopleSample = GameObject.Find("PeopleSample");
    }

    private HumanMovement spawn(GameObject point)
    {
        GameObject person = (GameObject)Instantiate(peopleSample);
        person.transform.parent = transform;
        person.transform.position = point.transform.position;
        person.SetActive(true);
        HumanMovement human = person.GetComponent<HumanMovement>();
        human.point = point;
        spawned.Add(human);
        return human;
    }

    public void SetPeople(GameObject root)
    {
        if (peopleSample == null || root == peopleRoot)
            return;
        // People who already walked off, or still stand at the previous station, go.
        for (int i = spawned.Count - 1; i >= 0; i--)
        {
            if (spawned[i] == null || !spawned[i].gameObject.activeSelf || !spawned[i].isloaded)
            {
                if (spawned[i] != null)
                    Destroy(spawned[i].gameObject);
                spawned.RemoveAt(i);
            }
        }
        waiting.Clear();
        peopleRoot = root;
        for (int i = 0; i < root.transform.childCount; i++)
            waiting.Add(spawn(root.transform.GetChild(i).gameObject));
    }

    public IEnumerator DeTrainPeople()
    {
        if (peopleSample == null || peopleRoot == null || peopleRoot.transform.childCount == 0 || HumanMovement.possibleTargets.Count == 0)
            yield break;
        int count = peopleRoot.transform.childCount;
        HumanMovement.possibleTargets2 = new List<GameObject>();
        HumanMovement.possibleTargetspos2 = new Vector3[count];
        HumanMovement.possibleTargetsrot2 = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            Transform point = peopleRoot.transform.GetChild(i);
            HumanMovement.possibleTargets2.Add(point.gameObject);
            HumanMovement.possibleTargetspos2[i] = point.position;
            HumanMovement.possibleTargetsrot2[i] = point.eulerAngles;
        }
        List<GameObject> doors = new List<GameObject>(HumanMovement.possibleTargets);
        List<HumanMovement> leaving = new List<HumanMovement>();
        for (int i = 0; i < doors.Count; i++)
            leaving.Add(spawn(doors[i]));
        // HumanMovement places itself on its point a few frames after it starts.
        for (int i = 0; i < 4; i++)
            yield return null;
        for (int i = 0; i < leaving.Count; i++)
        {
            if (leaving[i] != null)
                leaving[i].movetowardsdoorCoroutineDetrain = leaving[i].StartCoroutine(leaving[i].MoveTowardsDoor(false));
        }
    }

    public IEnumerator EnTrainPeople()
    {
        if (HumanMovement.possibleTargets.Count == 0)
            yield break;
        List<HumanMovement> boarding = new List<HumanMovement>(waiting);
        waiting.Clear();
        for (int i = 0; i < boarding.Count; i++)
        {
            if (boarding[i] != null && boarding[i].gameObject.activeInHierarchy && !boarding[i].isloaded)
            {
                boarding[i].movetowardsdoorCoroutine = boarding[i].StartCoroutine(boarding[i].MoveTowardsDoor(true));
                yield return new WaitForSeconds(0.3f);
            }
        }
    }
}
