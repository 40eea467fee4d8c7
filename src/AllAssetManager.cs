using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the six info lists (0 engines, 1 coaches, 2 career, 3 sounds, 4 routes, 5 named trains),
/// the game info that versions them and the server links, and finds assets and cities in them.
/// </summary>
public class AllAssetManager : MonoBehaviour
{
    public delegate void DownloadCount(int id, int count);
    public event DownloadCount DownloadCountEvent;

    public GameObject[] Infos = new GameObject[6];
    public GameObject gameInfo;
    public List<string> serverLinks = new List<string>();

    /// <summary>
    /// The AssetBundleClass with this id among the children of the infos, or null.
    /// </summary>
    public AssetBundleClass GetAssetFromID(int id)
    {
        List<AssetBundleClass> assets = Assets();
        for (int i = 0; i < assets.Count; i++)
        {
            if (assets[i].id == id)
                return assets[i];
        }
        return null;
    }

    public CityClass GetCityClassFromID(int stationid)
    {
        List<CityClass> cities = Cities();
        for (int i = 0; i < cities.Count; i++)
        {
            if (cities[i].stationid == stationid)
                return cities[i];
        }
        return null;
    }

    /// <summary>
    /// Cities on the route (tier); with onlyStations the junctions (stationid -1) are left out.
    /// </summary>
    public List<CityClass> GetCityClassesFromRouteId(int tier, bool onlyStations)
    {
        List<CityClass> result = new List<CityClass>();
        List<CityClass> cities = Cities();
        for (int i = 0; i < cities.Count; i++)
        {
            if (cities[i].route_id.Contains(tier) && (!onlyStations || cities[i].stationid != -1))
                result.Add(cities[i]);
        }
        return result;
    }

    /// <summary>
    /// The stations after this city; a junction is passed through to the stations beyond it.
    /// </summary>
    public List<CityClass> GetNextCities(CityClass city)
    {
        List<CityClass> result = new List<CityClass>();
        AddStations(city.next_cities, true, result, new List<CityClass> { city });
        return result;
    }

    public List<CityClass> GetPreviousCities(CityClass city)
    {
        List<CityClass> result = new List<CityClass>();
        AddStations(city.previous_cities, false, result, new List<CityClass> { city });
        return result;
    }

    void AddStations(List<CityClass> cities, bool next, List<CityClass> result, List<CityClass> seen)
    {
        for (int i = 0; i < cities.Count; i++)
        {
            CityClass city = cities[i];
            if (city == null || seen.Contains(city))
                continue;
            seen.Add(city);
            if (city.stationid != -1)
                result.Add(city);
            else
                AddStations(next ? city.next_cities : city.previous_cities, next, result, seen);
        }
    }

    List<CityClass> Cities()
    {
        List<CityClass> result = new List<CityClass>();
        if (Infos[4] == null)
            return result;
        Transform cities = Infos[4].transform.FindChild("cities");
        if (cities == null)
            return result;
        for (int i = 0; i < cities.childCount; i++)
        {
            CityClass city = cities.GetChild(i).GetComponent<CityClass>();
            if (city != null)
                result.Add(city);
        }
        return result;
    }

    /// <summary>
    /// Removes every downloaded asset and info.
    /// </summary>
    public void deleteAllAssets()
    {
        foreach (AssetBundleType type in System.Enum.GetValues(typeof(AssetBundleType)))
            deleteAsset(type);
        deleteAllInfos();
    }

    public void deleteAsset(AssetBundleType type)
    {
        List<AssetBundleClass> assets = Assets();
        for (int i = 0; i < assets.Count; i++)
        {
            if (assets[i].assetType == type)
                MenuITS.assetBundleDownload.deleteLocalData(assets[i]);
        }
    }

    /// <summary>
    /// Every AssetBundleClass among the children of the infos.
    /// </summary>
    List<AssetBundleClass> Assets()
    {
        List<AssetBundleClass> result = new List<AssetBundleClass>();
        for (int i = 0; i < Infos.Length; i++)
        {
            if (Infos[i] == null)
                continue;
            for (int j = 0; j < Infos[i].transform.childCount; j++)
            {
                AssetBundleClass abc = Infos[i].transform.GetChild(j).GetComponent<AssetBundleClass>();
                if (abc != null)
                    result.Add(abc);
            }
        }
        return result;
    }

    /// <summary>
    /// Removes the downloaded game info and the six info lists, so they load from Resources again.
    /// </summary>
    public void deleteAllInfos()
    {
        MenuITS.assetBundleDownload.deleteLocalData(MenuITS.GameInfoAssetBundle);
        if (gameInfo == null)
            return;
        for (int i = 0; i < gameInfo.transform.childCount; i++)
            MenuITS.assetBundleDownload.deleteLocalData(gameInfo.transform.GetChild(i).GetComponent<AssetBundleClass>());
    }

    /// <summary>
    /// Asks the server how often the asset was downloaded; raises DownloadCountEvent on an answer.
    /// </summary>
    public IEnumerator GetDownloads(int id)
    {
        return CountRoutine(id, "");
    }

    /// <summary>
    /// Counts one more download of the asset on the server; raises DownloadCountEvent with the new
    /// count.
    /// </summary>
    public IEnumerator SetDownloads(int id)
    {
        return CountRoutine(id, "&add=1");
    }

    IEnumerator CountRoutine(int id, string add)
    {
        if (serverLinks.Count == 0)
            yield break;
        WWW www = new WWW(serverLinks[0] + "DownloadCount.php?id=" + id + add);
        yield return www;
        int count;
        if (string.IsNullOrEmpty(www.error) && www.text != null && int.TryParse(www.text.Trim(), out count))
        {
            if (DownloadCountEvent != null)
                DownloadCountEvent(id, count);
        }
        else
        {
            Debug.Log("download count failed: " + id + " " + www.error);
        }
    }
}
