using UnityEngine;
using System.Collections;

public class ComingSoonFeature : MonoBehaviour {

	public delegate void ComingSoonDelegate(ComingSoonData _csd); 
	public event ComingSoonDelegate comingSoonDataEvent;


	public string[] details;
	public int game_id;

	// Use this for initialization
	void Start () {
		
		StartCoroutine (loadData ());
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Downloads the details only once; later instances reuse MenuITS.csd_global and raise the
	/// event straight away.
	/// </summary>
	IEnumerator loadData(){

		if (MenuITS.csd_global == null) {

			WWW gameDetails = new WWW ("http://games.example/ServerCom/TestApplication/GameDetailFetch.php?id=1");

			while(!gameDetails.isDone){
				yield return null;
			}

			// On a download error nothing is stored and the event is not raised, so listeners get
			// no data.
			if (gameDetails.error == null) {

				ComingSoonData csd = new ComingSoonData ();

				yield return gameDetails;
				string DetailsString = gameDetails.text;
				// The response holds ';'-separated records, and game_id picks one, so it has to be
				// a valid index into details.
				details = DetailsString.Split (';');
				csd.id = getDataValue (details [game_id], "ID:");
				csd.name = getDataValue (details [game_id], "NAME:");
				csd.version = getDataValue (details [game_id], "VersionNumber:");
				csd.feature = getDataValue(details [game_id], "Feature:");
				csd.releasingDate = getDataValue(details [game_id], "ExpectedReleaseDate:");
				csd.credits = getDataValue(details [game_id], "Credits:");

				MenuITS.csd_global = csd;

				if (comingSoonDataEvent != null) {
					Debug.Log ("log downloaded");
					comingSoonDataEvent (csd);
				}

			}
		} else {
			if (comingSoonDataEvent != null) {
				Debug.Log ("logged global data");
				comingSoonDataEvent (MenuITS.csd_global);
			}
		}


	}

	/// <summary>
	/// Returns the text after the first key up to the next '|', or to the end of the record
	/// when no '|' follows.
	/// </summary>
	string getDataValue(string data, string key){
		// A record without the key gives an empty value.
		if (data.IndexOf (key) < 0) {
			return string.Empty;
		}
		string value = data.Substring (data.IndexOf (key) + key.Length);
		if (value.Contains ("|")) {
			value = value.Remove (value.IndexOf ("|"));
		}
		return value;
	}
}
