/*
 * Builds and turns round trains made of track points on a spline. Generation places an engine
 * point and a chain of compartment points. Each point is one model length behind the one before it
 * and is linked to the next through connected_items[1]. Each visual model is tied to its first and
 * second point through PhysicalPosition.reference. FindlastItem walks that chain recursively and
 * records each compartment, with the gap to the item before it, in position and value_difference.
 * These lists are instance state that it only appends to. SwappingTrainOnepoint clears them, walks
 * the chain, moves the engine to the tail and lays the compartments out again facing the other way
 * with the same gaps.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainManager : MonoBehaviour
{
    public static LevelItem lvl_item;
    /// <summary>
    /// Only FindlastItem appends to it; value_difference[i] is the gap in front of position[i].
    /// </summary>
    public List<float> value_difference = new List<float>();//variable used for calculating difference of distances of two connected compartments
    public static TrackSet trackSet = null;
    public static TrackItem selectStation;
    /// <summary>
    /// Prefab sources in build order, one entry per model to instantiate; in double-engine mode
    /// engine_model comes first.
    /// </summary>
    public List<GameObject> coachlength = new List<GameObject>();
    /// <summary>
    /// Compartment items behind the engine in chain order, tail included.
    /// </summary>
    public List<TrackItem> position = new List<TrackItem>();
    public  bool isEngineonly;
    public bool doubleEngineOnly;
    /// <summary>
    /// Last slot of the built model array, set only when coaches are generated.
    /// </summary>
    public static GameObject last_compart = null;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Follows connected_items[1] recursively from t and returns the item with no successor; a
    /// Train without a successor is returned itself, and any other item type gives null. Each step
    /// adds the absolute InitialDistance gap to value_difference, and compartments, the tail
    /// included, go into position. Example: engine 102, next point 82, tail 57 give gaps [20, 25]
    /// and position [point at 82, point at 57].
    /// </summary>
    public TrackItem FindlastItem(TrackItem t)//to find the last connected compartment from the engine
    {
        float val = 0f;
        if (t.trackItemType == TrackItemType.Train)//this creates a list of all the connected components from the engine with the difference in their distances.
        {
            if (t.GetComponent<TrainController>().connected_items[1] != null)
            {

                val = t.GetComponent<SplineWalkerDistance>().InitialDistance - t.GetComponent<TrainController>().connected_items[1].GetComponent<SplineWalkerDistance>().InitialDistance;
               
                value_difference.Add(Mathf.Abs(val));
                t = t.GetComponent<TrainController>().connected_items[1];
                return FindlastItem(t);
            }
            else
                return t;
        }
        else if (t.trackItemType == TrackItemType.Compartment)
        {

            if (t.GetComponent<CompartmentController>().connected_items[1] != null)
            {

                val = t.GetComponent<CompartmentController>().GetComponent<SplineWalkerDistance>().InitialDistance - t.GetComponent<CompartmentController>().connected_items[1].GetComponent<SplineWalkerDistance>().InitialDistance;
                position.Add(t);
                value_difference.Add(Mathf.Abs(val));
                t = t.GetComponent<CompartmentController>().connected_items[1];
                return FindlastItem(t);
            }
            else
            {

                position.Add(t);
                return t;

            }
        }
        return null;


    }

    /// <summary>
    /// Turns the train round on the spot: the engine jumps to the tail's current Distance and faces
    /// the other way, and each compartment is placed after the one before it at its recorded gap.
    /// Example: engine forward, tail at 50, gaps [20, 25]: val is -1, the engine goes to 50,
    /// position[0] to 70 and position[1] to 95.
    /// </summary>
    public void SwappingTrainOnepoint(TrackItem t)
    {
        // Both lists are cleared first because FindlastItem only appends to them.
        position.Clear();
        value_difference.Clear();

        t.GetComponent<TrainController>().FlushNextTrackItems();
        TrackItem final = FindlastItem(t);
        Direction dir;
        float final_dist;
        int val = 0;

        // The tail's current Distance becomes the engine's new spot, while the gaps still come
        // from InitialDistance values.
        final_dist = final.GetComponent<SplineWalkerDistance>().Distance;
        dir = t.GetComponent<TrainController>().direction;
        // val is the sign used to lay out the compartments. If the direction is neither forward
        // nor backward, val stays 0, the engine keeps its direction and every compartment lands on
        // final_dist.
        if (dir == Direction.forward)
        {
            t.GetComponent<TrainController>().direction = Direction.backward;
            val = -1;
        }
        else if (dir == Direction.backward)
        {
            t.GetComponent<TrainController>().direction = Direction.forward;
            val = 1;
        }
        t.GetComponent<SplineWalkerDistance>().Distance = final_dist;//to reassign the previous spline value in previous spline walker script
        t.track_position = final_dist;
        // The engine is removed from the track manager and added again after its track_position
        // changes; each compartment gets the same treatment below.
        GameController.trackManager.removeTrackItem(t);
        GameController.trackManager.AddTrackItem(t);

        for (int i = 0; i < position.Count; i++)
        {
            // The first compartment is offset from the engine's new spot and also gets
            // current_position; later ones are offset from the previous compartment's new
            // Distance.
            if (i == 0)
            {
                position[i].GetComponent<CompartmentController>().direction = t.GetComponent<TrainController>().direction;
                position[i].GetComponent<SplineWalkerDistance>().Distance = final_dist - value_difference[i] * val;
                position[i].GetComponent<CompartmentController>().current_position = final_dist - value_difference[i] * val;
                position[i].track_position = position[i].GetComponent<CompartmentController>().current_position;
                
            }
            else if (i < position.Count)
            {
                position[i].GetComponent<CompartmentController>().direction = t.GetComponent<TrainController>().direction;
                position[i].GetComponent<SplineWalkerDistance>().Distance = position[i - 1].GetComponent<SplineWalkerDistance>().Distance - value_difference[i] * val;
                position[i].track_position = position[i].GetComponent<SplineWalkerDistance>().Distance;
                
            }
            
            GameController.trackManager.removeTrackItem(position[i]);//update the center of curvy spline
            GameController.trackManager.AddTrackItem(position[i]);////update the center of curvy spline
        }
        
    }

    /// <summary>
    /// Gives both objects a 2x2x2 trigger box and a gravity-free body with every axis frozen, so
    /// they report trigger contacts without being pushed by physics.
    /// </summary>
    public void AddCrashCollider(GameObject player, GameObject total_car)
    {
        player.AddComponent<BoxCollider>();
        player.AddComponent<Rigidbody>();
        player.GetComponent<Rigidbody>().mass = 100f;
        player.GetComponent<BoxCollider>().size = new Vector3(2.0f, 2.0f, 2.0f);
        player.GetComponent<BoxCollider>().isTrigger = true;
        player.GetComponent<Rigidbody>().useGravity = false;
        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;


        total_car.AddComponent<BoxCollider>();
        total_car.AddComponent<Rigidbody>();
        total_car.GetComponent<Rigidbody>().mass = 100f;
        total_car.GetComponent<BoxCollider>().size = new Vector3(2.0f, 2.0f, 2.0f);
        total_car.GetComponent<BoxCollider>().isTrigger = true;
        total_car.GetComponent<Rigidbody>().useGravity = false;
        total_car.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
    }

    /// <summary>
    /// Builds a train at a station and returns the engine track point. Each model gets a first and
    /// a second point (PhysicalPosition.reference[0] and [1]); a model's second point is the next
    /// model's first, the two are linked through connected_items[1], and the second sits one model
    /// length behind the first. Models come from engine_model, an optional second engine, and
    /// coaches chosen from coachModel_parent by percentage.
    /// </summary>
    public GameObject indianTrainGeneratingOnpoint(TrackItem tempstation, int no_of_compartments, GameObject train_parents, GameObject engine_model, GameObject coachModel_parent,GameObject engine_power,bool OnlyEngine,bool DoubleEngine)
    {
        Debug.Log("one point generate called");
        int val = 1;
        GameObject cabinLight_temp, headlight_temp, rm_light_temp, beamlight;
        Vector3 headlight_backup,rmlight_backup;
        float distance_temp = 0f;
        GameObject engine,engine2, compartment2;
        GameObject[] compartments = new GameObject[no_of_compartments];
        float dir_factor = 0f;
        GameObject[] compartments2 = new GameObject[no_of_compartments];
        int[] coachsequence = null;
        int[] no_of_coaches = null;
        int count = 0;
        isEngineonly = OnlyEngine;
        doubleEngineOnly = DoubleEngine;
      
        coachlength.Clear();
        Direction direction;
        // Spline, direction and start distance all come from the station.
        CurvySpline spline = tempstation.GetComponent<SplineAlign>().Spline;
        direction = tempstation.GetComponent<PlatformController>().direction;
        distance_temp = tempstation.GetComponent<SplineAlign>().Distance;

        if (!isEngineonly)
        {
            coachsequence = new int[coachModel_parent.GetComponent<CoachData>().percentage.Length];
            no_of_coaches = new int[coachModel_parent.GetComponent<CoachData>().percentage.Length];
        }
        

        // The engine point starts 2 units past the station in the travel direction; dir_factor
        // turns model lengths into steps back along the spline. Any other direction leaves
        // dir_factor at 0, so every point would share the start distance.
        if (direction == Direction.forward)
        {
            dir_factor = 1;
            distance_temp += 2.0f;
        }
        else
        {
            if (direction == Direction.backward)
            {
                dir_factor = -1;
                distance_temp -= 2.0f;
            }

        }
        // Each named child must exist on engine_model: FindChild returns null and .gameObject then
        // throws.
        cabinLight_temp = engine_model.transform.FindChild("cabinlight").gameObject;
        headlight_temp = engine_model.transform.FindChild("headlight").gameObject;
        rm_light_temp = engine_model.transform.FindChild("outviewlight").gameObject;
        beamlight = engine_model.transform.FindChild("UltralightBeam").gameObject;
        rmlight_backup = rm_light_temp.transform.localPosition;
        headlight_backup = headlight_temp.transform.localPosition;
        headlight_temp.transform.localPosition = headlight_backup;
        // The cabin light is always turned off; the beam and headlight keep their state only when
        // Game.gameData.time is 4.
        cabinLight_temp.gameObject.SetActive(false);
        if (Game.gameData.time != 4)// night
        {
            beamlight.gameObject.SetActive(false);
            headlight_temp.gameObject.SetActive(false);
        }
        
        // Wheels sit at 10% and 90% of the length, and offset equals the front wheel: a length of
        // 20 gives 2, 18 and 2.
        engine_model.GetComponent<TrainLength>().wheel_pos1 = engine_model.GetComponent<TrainLength>().length * 0.1f;
        engine_model.GetComponent<TrainLength>().wheel_pos2 = engine_model.GetComponent<TrainLength>().length * 0.9f;
        engine_model.GetComponent<TrainLength>().offset = engine_model.GetComponent<TrainLength>().wheel_pos1;

        engine_model.AddComponent<PhysicalPosition>();
        engine_model.transform.parent = train_parents.transform;
       
        // Track points are spawned from Resources prefabs; engine_power is parented to the engine
        // point so it moves with it.
        engine = (GameObject)Instantiate(Resources.Load("Engine and Compartments/EnginePoint"));
        engine_power.transform.parent = engine.transform;
        compartment2 = (GameObject)Instantiate(Resources.Load("Engine and Compartments/CompartmentPoint"));

        engine.GetComponent<TrainController>().direction = direction;
        compartment2.GetComponent<CompartmentController>().direction = direction;

        compartment2.transform.parent = train_parents.transform;

        engine.GetComponent<SplineWalkerDistance>().Spline = spline;
        compartment2.GetComponent<SplineWalkerDistance>().Spline = spline;


        engine_model.GetComponent<PhysicalPosition>().reference[0] = engine;
        engine_model.GetComponent<PhysicalPosition>().reference[1] = compartment2;
        // The engine point leads to compartment2, the engine model's second point, which is tagged
        // as part of the engine.
        engine_model.GetComponent<PhysicalPosition>().reference[0].GetComponent<TrainController>().connected_items[1] = engine_model.GetComponent<PhysicalPosition>().reference[1].GetComponent<TrackItem>();
        engine_model.GetComponent<PhysicalPosition>().reference[0].GetComponent<TrainController>().connected_items[1].gameObject.GetComponent<CompartmentController>().coachmodeltype = CoachModel.Enginemodel;
         // Example: station distance 100 going forward gives engine point 102 and, for a length of
         // 20, a second point at 82; going backward gives 98 and 118.
         engine_model.GetComponent<PhysicalPosition>().reference[0].GetComponent<SplineWalkerDistance>().InitialDistance = distance_temp;
        engine_model.GetComponent<PhysicalPosition>().reference[1].GetComponent<SplineWalkerDistance>().InitialDistance = distance_temp - engine_model.GetComponent<TrainLength>().length * dir_factor ;
        // Double-engine mode reserves one more slot in both arrays and puts engine_model first in
        // coachlength, so the second engine is built from a copy of it.
        if (doubleEngineOnly)
        {
            compartments = new GameObject[no_of_compartments+1];
            compartments2 = new GameObject[no_of_compartments+1];
            coachlength.Add(engine_model);
            
				
               if(isEngineonly)
                {

                    // Engine-only with two engines: a copy of engine_model, which carries the
                    // PhysicalPosition added above, loses its cabin and lights. It hangs from
                    // compartment2 to a new point one length further back, e.g. from 82 to 62.
                    compartments[0] = Instantiate(coachlength[0]);//creating instance from the prefab gameobjects
                    compartments[0].transform.parent = train_parents.transform;
                    Destroy(compartments[0].transform.FindChild("TrainCabin").gameObject);
                    Destroy(compartments[0].transform.FindChild("cabinlight").gameObject);
                    Destroy(compartments[0].transform.FindChild("headlight").gameObject);
                    Destroy(compartments[0].transform.FindChild("outviewlight").gameObject);
                    Destroy(compartments[0].transform.FindChild("UltralightBeam").gameObject);
                    compartments2[0] = (GameObject)Instantiate(Resources.Load("Engine and Compartments/CompartmentPoint"));
                    compartments2[0].GetComponent<CompartmentController>().direction = direction;
                    compartments2[0].transform.parent = train_parents.transform;
                    compartments2[0].GetComponent<SplineWalkerDistance>().Spline = spline;
                    compartments2[0].name = "compartment" + val++;
                    compartments[0].GetComponent<PhysicalPosition>().reference[0] = compartment2;
                    compartments[0].GetComponent<PhysicalPosition>().reference[1] = compartments2[0];
                    compartments[0].GetComponent<PhysicalPosition>().reference[0].GetComponent<CompartmentController>().coachmodeltype = CoachModel.Enginemodel;
                    compartments[0].GetComponent<PhysicalPosition>().reference[0].GetComponent<CompartmentController>().connected_items[1] = compartments[0].GetComponent<PhysicalPosition>().reference[1].GetComponent<TrackItem>();
                    compartments[0].GetComponent<PhysicalPosition>().reference[0].GetComponent<CompartmentController>().connected_items[1].gameObject.GetComponent<CompartmentController>().coachmodeltype = CoachModel.Enginemodel;

                   
                    compartments[0].GetComponent<PhysicalPosition>().reference[1].GetComponent<SplineWalkerDistance>().InitialDistance = compartments[0].GetComponent<PhysicalPosition>().reference[0].GetComponent<SplineWalkerDistance>().InitialDistance - compartments[0].GetComponent<TrainLength>().length * dir_factor;


                }
            }

       
        //generation of both engine and compartments
        if (!isEngineonly)
        {

            int max_per = 0;
            int mx_index = 0;
            int val2 = 0;
            // Count per coach type is no_of_compartments times the percentage, divided by 100 with
            // integer truncation. The first type with the highest percentage is remembered. The
            // loop runs over the children of coachModel_parent and reads percentage at the same
            // index.
            for (int k = 0; k < coachModel_parent.transform.GetChildCount(); k++)
            {
                coachsequence[k] = coachModel_parent.GetComponent<CoachData>().percentage[k];

                no_of_coaches[k] = (no_of_compartments * coachsequence[k]) / 100;
                if (coachsequence[k] > max_per)
                {
                    max_per = coachsequence[k];
                    mx_index = k;
                }
            }
            // Every other type gets at least one coach and the top type takes the remainder.
            // Example: 10 compartments at [50, 30, 15, 5] give [5, 3, 1, 0]; the last becomes 1,
            // val2 is 5 and the top type gets 5. With few compartments the remainder can be zero
            // or negative, and a negative count adds no copy below.
            for (int k = 0; k < coachModel_parent.transform.GetChildCount(); k++)
            {
                if (k != mx_index)
                {
                    if (no_of_coaches[k] == 0)
                    {
                        no_of_coaches[k] = 1;
                    }
                    val2 += no_of_coaches[k];
                }
            }
            no_of_coaches[mx_index] = (no_of_compartments - val2);



            for (int j = 0; j < coachModel_parent.transform.GetChildCount(); j++)
            {
                for (int i = 0; i < no_of_coaches[j]; i++)
                {
                    coachlength.Add(coachModel_parent.transform.GetChild(j).gameObject);
                }
                // A type with no coaches still gets one copy here, so coachlength can be longer
                // than no_of_compartments; only as many as the compartments array holds are built.
                if (no_of_coaches[j] == 0)
                {
                    coachlength.Add(coachModel_parent.transform.GetChild(j).gameObject);
                }
            }
            count = coachlength.Count;

            for (int i = 0; i < coachlength.Count && i < compartments.Length; i++)
            {
                


                compartments[i] = Instantiate(coachlength[i]);//creating instance from the prefab gameobjects

                // In double-engine mode the first built model is the engine copy, so its cabin and
                // lights are removed.
                if (doubleEngineOnly)
                {
                    Destroy(compartments[0].transform.FindChild("TrainCabin").gameObject);
                    Destroy(compartments[0].transform.FindChild("cabinlight").gameObject);
                    Destroy(compartments[0].transform.FindChild("headlight").gameObject);
                    Destroy(compartments[0].transform.FindChild("outviewlight").gameObject);
                    Destroy(compartments[0].transform.FindChild("UltralightBeam").gameObject);
                }
                compartments[i].transform.parent = train_parents.transform;
                compartments[i].GetComponent<TrainLength>().wheel_pos1 = compartments[i].GetComponent<TrainLength>().length * 0.1f;
                compartments[i].GetComponent<TrainLength>().wheel_pos2 = compartments[i].GetComponent<TrainLength>().length * 0.9f;
                compartments[i].GetComponent<TrainLength>().offset = compartments[i].GetComponent<TrainLength>().wheel_pos1;
               

                compartments2[i] = (GameObject)Instantiate(Resources.Load("Engine and Compartments/CompartmentPoint"));

                compartments2[i].GetComponent<CompartmentController>().direction = direction;

                compartments2[i].transform.parent = train_parents.transform;

                compartments2[i].GetComponent<SplineWalkerDistance>().Spline = spline;

                // The coach type comes from the model's TrainLength when CoachData lists coach
                // models; otherwise the coach is Mail.
                if (coachModel_parent.GetComponent<CoachData>().coachmodel.Length != 0)
                {
                    compartments2[i].GetComponent<CompartmentController>().coachmodeltype = compartments[i].GetComponent<TrainLength>().CoachType;
                }
                else
                {
                    compartments2[i].GetComponent<CompartmentController>().coachmodeltype = CoachModel.Mail;
                }



                // Points are named compartment1, compartment2 and so on in build order.
                compartments2[i].name = "compartment" + val++;

                // Coach prefabs may lack PhysicalPosition, so it is added before the references
                // are set.
                if (compartments[i].GetComponent<PhysicalPosition>() == null)
                {
                    compartments[i].gameObject.AddComponent<PhysicalPosition>();

                }
                if (i == 0)//assignments of the gameobjects with in the train model
                {
                    // The first built model hangs from compartment2, the engine's second point.
                    compartments[i].GetComponent<PhysicalPosition>().reference[0] = compartment2;
                    compartments[i].GetComponent<PhysicalPosition>().reference[1] = compartments2[i];
                    compartments[i].GetComponent<PhysicalPosition>().reference[0].GetComponent<CompartmentController>().connected_items[1] = compartments[i].GetComponent<PhysicalPosition>().reference[1].GetComponent<TrackItem>();

                    compartments[i].GetComponent<PhysicalPosition>().reference[1].GetComponent<SplineWalkerDistance>().InitialDistance = compartments[i].GetComponent<PhysicalPosition>().reference[0].GetComponent<SplineWalkerDistance>().InitialDistance - compartments[i].GetComponent<TrainLength>().length * dir_factor;

                    
                }
                else if (i < compartments.Length)
                {
                    // Later models hang from the previous model's second point, so points are
                    // shared and chained. Each new point is one model length back, e.g. 82 and
                    // then 57 for a coach of length 25.
                    compartments[i].GetComponent<PhysicalPosition>().reference[0] = compartments[i - 1].GetComponent<PhysicalPosition>().reference[1];
                    compartments[i].GetComponent<PhysicalPosition>().reference[1] = compartments2[i];
                    compartments[i].GetComponent<PhysicalPosition>().reference[0].GetComponent<CompartmentController>().connected_items[1] = compartments[i].GetComponent<PhysicalPosition>().reference[1].GetComponent<TrackItem>();

                    compartments[i].GetComponent<PhysicalPosition>().reference[1].GetComponent<SplineWalkerDistance>().InitialDistance = compartments[i].GetComponent<PhysicalPosition>().reference[0].GetComponent<SplineWalkerDistance>().InitialDistance - compartments[i].GetComponent<TrainLength>().length * dir_factor;
                }
            }
            // The last slot of the model array, not a track point.
            last_compart = compartments[compartments.Length - 1];
            // The coach templates are destroyed once all copies are made.
            Destroy(coachModel_parent.gameObject);//destroy the prefab train model
        }
        // Crash boxes at the train's two ends: the engine point and the last point behind it.
        AddCrashCollider(engine, FindlastItem(engine.GetComponent<TrackItem>()).gameObject);
        // FindlastItem above appends to position and value_difference without clearing them. The
        // returned object is the engine track point, not engine_model.
        return engine;
    }
}
