/*
 * Applies the chosen weather and time of day to the scene and keeps static flags showing whether
 * the main camera is inside bridge or tunnel boxes. Start gathers those boxes under
 * Essentials/Bounds and launches Init. Init waits for the spawned camera, sky, rain, storm and
 * player objects, loads sky textures and caches lights, then calls weatherInit before timeInit.
 * The coroutines bridgeSound and tunnelBounds refresh bridgeSound_ON and tunnelBounds_ON every
 * half second, and CompartmentSoundManager reads them. For weather 3 and 4, weatherInit raises
 * rainDomeFlag so that Update starts boundCheck, which swaps between the Rain or Storm object and
 * rainOutside.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class WeatherInitialiser : MonoBehaviour
{
    public Shader shader1;

    public Shader shader2;

    public Material[] nightDiffuse;

    /// <summary>
    /// Read from Game.gameData.weather. Value 2 turns on fog, 3 activates Rain, and 4 activates
    /// Storm plus the sun's Lightning component; 0 and 1 only choose sky textures and colours.
    /// </summary>
    public int weatherIndex;

    /// <summary>
    /// Read from Game.gameData.time. Values 0–3 set the sun's angle and intensity, and 4 hides the
    /// sky and sun and enables NightLight.
    /// </summary>
    public int timeIndex;

    private Camera mainCamera;

    /// <summary>
    /// Init loads seven textures here, and weatherInit picks one per weather and time pair.
    /// </summary>
    public Texture2D[] weather_texture = new Texture2D[7];

    public GameObject Sky;

    private Material type1;

    private Material type4;

    private Material type5;

    public GameObject Rain;

    public GameObject Storm;

    private GameObject NightLight;

    /// <summary>
    /// Raised by weatherInit for rain or storm; Update clears it once and starts the boundCheck
    /// loop.
    /// </summary>
    private bool rainDomeFlag;

    /// <summary>
    /// Boxes tested by boundCheck. While the camera is inside any of them, staticRain swaps the
    /// Rain or Storm object for rainOutside.
    /// </summary>
    public GameObject[] bounds;

    public GameObject[] bridgeBoundsArray;

    /// <summary>
    /// True while the main camera is inside any bridge box. It is static so other components can
    /// read it without a reference.
    /// </summary>
    public static bool bridgeSound_ON;

    public GameObject[] tunnelBoundsArray;

    public static bool tunnelBounds_ON;

    /// <summary>
    /// Static and filled by Init; staticRain and dynamicRain toggle it against Rain or Storm.
    /// </summary>
    public static GameObject rainOutside;

    public static Light dirLight;

    public Material[] tree;

    private void Start()
    {
        try
        {
            base.StartCoroutine(Init());
        }
        catch (Exception ex)
        {
            FeatureManager.handleException(ex.StackTrace.ToString());
        }
        // The flags are static and outlive any one instance, so they are cleared here before this
        // scene's polling starts.
        bridgeSound_ON = false;
        tunnelBounds_ON = false;
        // Only direct children of Bridge_Bounds become bridge boxes, one entry per child.
        if (gameObject.transform.FindChild("Essentials").transform.FindChild("Bounds") != null && gameObject.transform.FindChild("Essentials").transform.FindChild("Bounds").transform.FindChild("Bridge_Bounds") != null)
        {
            GameObject bridgeBoundsRoot = gameObject.transform.FindChild("Essentials").transform.FindChild("Bounds").transform.FindChild("Bridge_Bounds")
                .gameObject;
            bridgeBoundsArray = new GameObject[bridgeBoundsRoot.transform.childCount];
            for (int i = 0; i < bridgeBoundsRoot.transform.childCount; i++)
            {
                bridgeBoundsArray[i] = bridgeBoundsRoot.transform.GetChild(i).gameObject;
            }
        }
        // Built the same way as the bridge array, from direct children of Tunnel_Bounds.
        if (gameObject.transform.FindChild("Essentials").transform.FindChild("Bounds") != null && gameObject.transform.FindChild("Essentials").transform.FindChild("Bounds").transform.FindChild("Tunnel_Bounds") != null)
        {
            GameObject tunnelBoundsRoot = gameObject.transform.FindChild("Essentials").transform.FindChild("Bounds").transform.FindChild("Tunnel_Bounds")
                .gameObject;
            tunnelBoundsArray = new GameObject[tunnelBoundsRoot.transform.childCount];
            for (int j = 0; j < tunnelBoundsRoot.transform.childCount; j++)
            {
                tunnelBoundsArray[j] = tunnelBoundsRoot.transform.GetChild(j).gameObject;
            }
        }
    }

    private IEnumerator Init()
    {
        // This shader swap happens before the first yield, so it takes effect in the frame Init
        // starts.
        for (int j = 0; j < nightDiffuse.Length; j++)
        {
            nightDiffuse[j].shader = shader2;
        }
        rainDomeFlag = false;
        // Each loop yields one frame until its object exists. None of them times out, so Init
        // stalls indefinitely if any object never appears.
        while (GameObject.Find("Main Camera(Clone)") == null)
        {
            yield return null;
        }
        while (GameObject.Find("Sky(Clone)") == null)
        {
            yield return null;
        }
        while (Rain == null || Storm == null)
        {
            yield return null;
        }
        while (GameObject.Find("player") == null)
        {
            yield return null;
        }
        // Both coroutines open with a 0.5 s wait. The rest of Init runs in this same frame, so
        // mainCamera is assigned before either one reads it.
        StartCoroutine(bridgeSound());
        StartCoroutine(tunnelBounds());
        Sky = GameObject.Find("Sky(Clone)");
        weather_texture[0] = (Texture2D)Resources.Load("sKY-01");
        weather_texture[1] = (Texture2D)Resources.Load("sKY-2");
        weather_texture[2] = (Texture2D)Resources.Load("sKY-05");
        weather_texture[3] = (Texture2D)Resources.Load("sKY-09");
        weather_texture[4] = (Texture2D)Resources.Load("sKY-11");
        weather_texture[5] = (Texture2D)Resources.Load("sKY-17");
        weather_texture[6] = (Texture2D)Resources.Load("sKY-18");
        // White is only a default; weatherInit replaces it for most weather and time pairs.
        Game.renderCamScript.rendercam.GetComponent<Camera>().backgroundColor = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
        weatherIndex = Game.gameData.weather;
        timeIndex = Game.gameData.time;
        // If NightLight, Sun, its Lightning component or RainOutside is missing, the exception is
        // logged and the rest of this block is skipped, but weatherInit and timeInit still run.
        try
        {
            RenderSettings.ambientLight = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
            mainCamera = GameObject.Find("Main Camera(Clone)").GetComponent<Camera>();
            NightLight = GameObject.Find("NightLight");
            NightLight.SetActive(value: false);
            dirLight = GameObject.Find("Sun").GetComponent<Light>();
            dirLight.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
            dirLight.GetComponent<Lightning>().enabled = false;
            rainOutside = GameObject.Find("RainOutside");
            rainOutside.SetActive(value: false);
        }
        catch (Exception ex)
        {
            FeatureManager.handleException(ex.StackTrace.ToString());
        }
        // weatherInit must run first, because timeInit overrides ambient light for some pairs and
        // lowers sun intensity for weather 1, 3 and 4.
        weatherInit();
        timeInit();
    }

    private void Update()
    {
        try
        {
            // Clearing the flag first means boundCheck is started only once; after that it
            // restarts itself.
            if (rainDomeFlag)
            {
                rainDomeFlag = false;
                StartCoroutine(boundCheck());
            }
        }
        catch (Exception ex)
        {
            FeatureManager.handleException(ex.StackTrace.ToString());
        }
    }

    private void staticRain()
    {
        // Each branch acts only when the object is still active, so the repeated calls every 0.05
        // s do not keep re-toggling it. Other weather values do nothing.
        if (weatherIndex == 3)
        {
            if (Rain.activeInHierarchy)
            {
                Rain.SetActive(value: false);
                rainOutside.SetActive(value: true);
            }
        }
        else if (weatherIndex == 4 && Storm.activeInHierarchy)
        {
            Storm.SetActive(value: false);
            rainOutside.SetActive(value: true);
        }
    }

    private void dynamicRain()
    {
        // This mirrors staticRain and acts only when Rain or Storm is inactive.
        if (weatherIndex == 3)
        {
            if (!Rain.activeInHierarchy)
            {
                Rain.SetActive(value: true);
                rainOutside.SetActive(value: false);
            }
        }
        else if (weatherIndex == 4 && !Storm.activeInHierarchy)
        {
            Storm.SetActive(value: true);
            rainOutside.SetActive(value: false);
        }
    }

    private IEnumerator boundCheck()
    {
        // Tests one box per frame and stops at the first that contains the camera. With n boxes
        // and the camera outside all of them, one pass takes n frames.
        int boundState = 0;
        int i = 0;
        while (i < bounds.Length)
        {
            if (bounds[i].GetComponent<BoxCollider>().bounds.Contains(mainCamera.transform.position))
            {
                boundState = 1;
                break;
            }
            yield return null;
            i++;
        }
        if (boundState == 1)
        {
            UnityEngine.Debug.Log("staticRain_2");
            staticRain();
        }
        else if (boundState == 2)
        {
            UnityEngine.Debug.Log("staticRain_1");
            staticRain();
        }
        else
        {
            dynamicRain();
        }
        // After applying the result, it waits 0.05 s and starts a fresh copy of itself, so the
        // check repeats for the object's lifetime.
        yield return new WaitForSeconds(0.05f);
        StartCoroutine(boundCheck());
    }

    private void weatherInit()
    {
        // These defaults stay in place when no branch below matches, for example weather 0 with
        // time 4.
        RenderSettings.ambientLight = new Color32(100, 100, 100, byte.MaxValue);
        RenderSettings.fog = false;
        RenderSettings.fogDensity = 0.012f;
        if (weatherIndex == 0 && timeIndex == 0)
        {
            Sky.GetComponent<Renderer>().materials[0].mainTexture = weather_texture[0];
            Game.renderCamScript.rendercam.GetComponent<Camera>().backgroundColor = new Color32(139, 164, 199, 5);
        }
        else if (weatherIndex == 0 && timeIndex == 1)
        {
            Sky.GetComponent<Renderer>().materials[0].mainTexture = weather_texture[4];
            Game.renderCamScript.rendercam.GetComponent<Camera>().backgroundColor = new Color32(119, 153, 188, 5);
            RenderSettings.ambientLight = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
        }
        else if (weatherIndex == 0 && timeIndex == 2)
        {
            Sky.GetComponent<Renderer>().materials[0].mainTexture = weather_texture[3];
            Game.renderCamScript.rendercam.GetComponent<Camera>().backgroundColor = new Color32(121, 155, 201, 5);
            RenderSettings.ambientLight = new Color32(195, 195, 195, byte.MaxValue);
        }
        else if (weatherIndex == 0 && timeIndex == 3)
        {
            Sky.GetComponent<Renderer>().materials[0].mainTexture = weather_texture[2];
            Game.renderCamScript.rendercam.GetComponent<Camera>().backgroundColor = new Color32(161, 93, 48, 5);
            RenderSettings.ambientLight = new Color32(212, 167, 100, byte.MaxValue);
        }
        else if (weatherIndex == 1 && timeIndex == 0)
        {
            Sky.GetComponent<Renderer>().materials[0].mainTexture = weather_texture[1];
            Game.renderCamScript.rendercam.GetComponent<Camera>().backgroundColor = new Color32(115, 115, 115, 5);
        }
        else if (weatherIndex == 1 && timeIndex == 1)
        {
            Sky.GetComponent<Renderer>().materials[0].mainTexture = weather_texture[1];
            Game.renderCamScript.rendercam.GetComponent<Camera>().backgroundColor = new Color32(115, 115, 115, 5);
            RenderSettings.ambientLight = new Color32(205, 205, 205, byte.MaxValue);
        }
        else if (weatherIndex == 1 && timeIndex == 2)
        {
            Sky.GetComponent<Renderer>().materials[0].mainTexture = weather_texture[1];
            Game.renderCamScript.rendercam.GetComponent<Camera>().backgroundColor = new Color32(115, 115, 115, 5);
            RenderSettings.ambientLight = new Color32(165, 165, 165, byte.MaxValue);
        }
        else if (weatherIndex == 1 && timeIndex == 3)
        {
            Sky.GetComponent<Renderer>().materials[0].mainTexture = weather_texture[1];
            Game.renderCamScript.rendercam.GetComponent<Camera>().backgroundColor = new Color32(115, 115, 115, 5);
        }
        else if (weatherIndex == 2)
        {
            // The fog branch leaves the sky texture as it was.
            RenderSettings.fog = true;
            RenderSettings.fogDensity = 0.012f;
            RenderSettings.fogMode = FogMode.ExponentialSquared;
            RenderSettings.fogColor = new Color32(128, 128, 128, byte.MaxValue);
            Game.renderCamScript.rendercam.GetComponent<Camera>().backgroundColor = new Color32(127, 127, 128, 5);
        }
        else if (weatherIndex == 3)
        {
            Sky.GetComponent<Renderer>().materials[0].mainTexture = weather_texture[5];
            Game.renderCamScript.rendercam.GetComponent<Camera>().backgroundColor = new Color32(122, 122, 133, 5);
            Rain.SetActive(value: true);
            Rain.GetComponent<AudioSource>().Play();
            // Update sees this flag on a later frame and starts the dome check.
            rainDomeFlag = true;
        }
        else if (weatherIndex == 4)
        {
            Sky.GetComponent<Renderer>().materials[0].mainTexture = weather_texture[5];
            Game.renderCamScript.rendercam.GetComponent<Camera>().backgroundColor = new Color32(122, 122, 133, 5);
            Storm.SetActive(value: true);
            Storm.GetComponent<AudioSource>().Play();
            rainDomeFlag = true;
            // Lightning is enabled only for weather 4.
            dirLight.GetComponent<Lightning>().enabled = true;
        }
    }

    private IEnumerator bridgeSound()
    {
        yield return new WaitForSeconds(0.5f);
        // If Bridge_Bounds is missing, this coroutine ends without restarting, and the flag keeps
        // the false set in Start.
        if (gameObject.transform.FindChild("Essentials").transform.FindChild("Bounds") != null && gameObject.transform.FindChild("Essentials").transform.FindChild("Bounds").transform.FindChild("Bridge_Bounds") != null)
        {
            // With an empty array the loop body never runs, so the flag keeps its previous value.
            for (int i = 0; i < bridgeBoundsArray.Length; i++)
            {
                if (bridgeBoundsArray[i].GetComponent<BoxCollider>().bounds.Contains(mainCamera.transform.position))
                {
                    bridgeSound_ON = true;
                    break;
                }
                // Each box that misses resets the flag; only the break on a hit leaves it true.
                bridgeSound_ON = false;
            }
            StartCoroutine(bridgeSound());
        }
    }

    private IEnumerator tunnelBounds()
    {
        yield return new WaitForSeconds(0.5f);
        // Same test as bridgeSound but looped inside one coroutine. The first pass comes after 1 s
        // in total: the outer 0.5 s wait plus the loop's.
        if (gameObject.transform.FindChild("Essentials").transform.FindChild("Bounds") != null && gameObject.transform.FindChild("Essentials").transform.FindChild("Bounds").transform.FindChild("Tunnel_Bounds") != null)
        {
            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                for (int i = 0; i < tunnelBoundsArray.Length; i++)
                {
                    if (tunnelBoundsArray[i].GetComponent<BoxCollider>().bounds.Contains(mainCamera.transform.position))
                    {
                        tunnelBounds_ON = true;
                        break;
                    }
                    tunnelBounds_ON = false;
                }
            }
        }
    }

    private void timeInit()
    {
        // Sun colour and tree tint are reset before the time-specific values are applied.
        dirLight.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
        try
        {
            if (tree.Length != 0 && tree[0] != null)
            {
                tree[0].color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
            }
            // Times 0–3 rotate the sun about X to 45, 70, 135 and 180 degrees.
            if (timeIndex == 0)
            {
                dirLight.transform.localEulerAngles = new Vector3(45f, 0f, 0f);
                dirLight.intensity = 0.12f;
            }
            else if (timeIndex == 1)
            {
                dirLight.transform.localEulerAngles = new Vector3(70f, 0f, 0f);
                dirLight.intensity = 0.2f;
                if (weatherIndex == 3)
                {
                    RenderSettings.ambientLight = new Color32(190, 190, 190, byte.MaxValue);
                }
            }
            else if (timeIndex == 2)
            {
                dirLight.transform.localEulerAngles = new Vector3(135f, 0f, 0f);
                dirLight.intensity = 0.21f;
                if (weatherIndex == 3)
                {
                    RenderSettings.ambientLight = new Color32(130, 130, 130, byte.MaxValue);
                }
            }
            else if (timeIndex == 3)
            {
                dirLight.transform.localEulerAngles = new Vector3(180f, 0f, 0f);
                dirLight.intensity = 0.13f;
                if (tree.Length != 0 && tree[0] != null)
                {
                    tree[0].color = new Color32(185, 185, 185, byte.MaxValue);
                }
            }
            // This runs after the time branch, so for weather 1, 3 and 4 the sun intensity is
            // always 0.07.
            if (weatherIndex == 1 || weatherIndex == 3 || weatherIndex == 4)
            {
                dirLight.intensity = 0.07f;
            }
            // Time 4 hides the sky and the sun's parent, turns fog off even for weather 2, and
            // replaces weatherInit's ambient and background colours.
            if (timeIndex == 4)
            {
                if (tree.Length != 0 && tree[0] != null)
                {
                    tree[0].color = new Color32(25, 25, 25, byte.MaxValue);
                }
                NightLight.SetActive(value: true);
                Sky.SetActive(value: false);
                dirLight.transform.parent.gameObject.SetActive(value: false);
                RenderSettings.fog = false;
                RenderSettings.ambientLight = new Color32(71, 71, 71, byte.MaxValue);
                Game.renderCamScript.rendercam.GetComponent<Camera>().backgroundColor = new Color32(9, 9, 9, byte.MaxValue);
            }
        }
        catch (Exception ex)
        {
            FeatureManager.handleException(ex.StackTrace.ToString());
        }
    }
}
