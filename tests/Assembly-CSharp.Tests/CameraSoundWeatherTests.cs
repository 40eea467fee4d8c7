using System;
using System.Linq;
using UnityEngine;
using Xunit;

// T14-T16: cameras, sounds, weather and time of day in the track scene, reached through the menus and driven with the HUD.
// Nothing is drawn or heard: the camera, audio sources, lights and render settings keep the state the game sets.
public class CameraSoundWeatherTests
{
    static CameraControls Cams { get { return Game.inputController.cameracontrols; } }
    static Camera Cam { get { return Camera.main; } }
    static TrainSoundManager Sound { get { return TrackRun.Player.soundManager; } }

    // Drive mode, first coach unless onCoach picks another, Palm Bay to Fort Halt at the given time and weather, until the
    // levers show.
    static void Drive(string time, string weather, Action onEngine = null, Action onCoach = null)
    {
        GameRun.StartMenu();
        GameRun.Click("Drive");
        GameRun.Click("Custom");
        if (onEngine != null) onEngine();
        GameRun.Click("BottomBar/select");
        if (onCoach != null) onCoach();
        GameRun.Click("BottomBar/select");
        GameRun.Click("BottomBar/select");
        GameRun.Click("time/" + time);
        GameRun.Click("weather/" + weather);
        GameRun.Click("BottomBar/select");
        TrackRun.WaitForDrive();
    }

    // The electric engine from the store, installed on the engine screen.
    static void ElectricEngine()
    {
        GameRun.Click("engineButton4");
        GameRun.Click("BottomBar/select");
        GameRun.Click("Install");
        TrackRun.RunUntil(() => GameRun.Shown("Delete"), 10);
        GameRun.Click("TopBar/back");
    }

    static string Parent { get { return Cam.transform.parent == null ? "" : Cam.transform.parent.name; } }
    static bool On<T>() where T : Behaviour { return Cam.GetComponent<T>().enabled; }

    // ---- T14 cameras ----

    [Fact]
    public void T14CameraButtonWalksTheEnabledViews()
    {
        TrackRun.Drive();
        Assert.Equal(0, Cams.CamCount);                                // boarding done: the driver's view
        Assert.Equal("pos0", Parent);
        Assert.True(On<CamRotate>());

        var views = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 10; i++)
        {
            GameRun.Click("CameraButton");
            views.Add(Cams.CamCount + ":" + Parent + ":" + string.Join("+", new Behaviour[] { Cam.GetComponent<SmoothFollow>(), Cam.GetComponent<SmoothLookAt>(), Cam.GetComponent<MouseOrbit>(), Cam.GetComponent<CamRotate>() }.Where(b => b.enabled).Select(b => b.GetType().Name)));
        }
        Assert.Equal(new[] { "1:campos1:", "2::SmoothFollow", "3::SmoothFollow", "4:campos4:SmoothLookAt", "5::SmoothFollow", "6::MouseOrbit",
            "7::SmoothFollow", "8:campos3:", "9:campos1:", "0:pos0:CamRotate" }, views);
        Assert.Equal(0, PlayerPrefs.GetInt("lastCameraAngle"));
    }

    [Fact]
    public void CameraButtonWithOneViewEnabledDoesNothingOnEveryRun()
    {
        GameRun.StartMenu();
        GameRun.Click("Settings");
        GameRun.Click("Camera");
        foreach (string view in new[] { "cabin", "front", "reverse", "pantograph", "orbit", "birds_eye", "signal", "passenger", "sideForward", "sideReverse" })
            GameRun.Click("CameraPanel/" + view);
        Host.PressKey(KeyCode.Escape);
        Host.RunFrames(2);
        for (int run = 0; run < 3; run++)                              // the enabled views are counted afresh for each run
        {
            GameRun.Click("PlayNow");
            TrackRun.WaitForDrive();
            GameRun.Click("CameraButton");
            Assert.Equal(0, Cams.CamCount);
            GameRun.Click("PauseButton");
            GameRun.Click("Exit");
            Host.RunSeconds(3);
        }
    }

    [Fact]
    public void CabViewsZoomWithTwoFingersAndLookAroundWithOne()
    {
        TrackRun.Drive();
        Assert.Equal(50f, Cam.fieldOfView);
        Program.Run("touch 600 300 -10 0 700 300 10 0");             // two fingers spread by 20 px
        Assert.Equal(44f, Cam.fieldOfView, 3);
        Program.Run("touch 400 300 -300 0 900 300 300 0");
        Assert.Equal(15f, Cam.fieldOfView);                            // the driver's view zooms in no further than 15
        Program.Run("touch 300 300 200 0 900 300 -200 0");
        Assert.Equal(50f, Cam.fieldOfView);                            // and out no further than 50
        GameRun.Click("CameraButton");
        Assert.Equal(60f, Cam.fieldOfView);                            // the second cab view zooms out no further than 60
        Program.Run("touch 600 300 10 0 700 300 -10 0");
        Assert.Equal(60f, Cam.fieldOfView);
        for (int i = 0; i < 9; i++) GameRun.Click("CameraButton");     // back in the driver's view

        Program.Run("touch 300 300 10 0");                             // one finger: 10 px turn the view 8 degrees
        Assert.Equal(8f, Cam.transform.localEulerAngles.y, 3);
        Program.Run("touch 300 300 100 100");
        Assert.Equal(20f, Cam.transform.localEulerAngles.y, 3);        // yaw up to 20 degrees, pitch from -5 to 25
        Assert.Equal(355f, Cam.transform.localEulerAngles.x, 3);
    }

    [Fact]
    public void SignalViewFollowsTheNearerSignalAndStationStopShowsThePlatform()
    {
        TrackRun.Drive();
        for (int i = 0; i < 4; i++) GameRun.Click("CameraButton");
        Assert.Equal("Signal Up 1", Cam.transform.parent.parent.name);
        Assert.Same(TrackRun.Player.transform, Cam.GetComponent<SmoothLookAt>().target);
        TrackRun.Drag("accCollider", 130);
        Assert.True(TrackRun.RunUntil(() => Cam.transform.parent.parent.name == "Signal Up 2", 120));
        Assert.InRange(TrackRun.Train.current_position, (380f + 650f) / 2, 560f);   // once the next signal is the nearer one

        TrackRun.DriveToStation();                                     // Fort Halt Up, platform on the right
        Assert.True(TrackRun.RunUntil(() => Parent == "Right_campos", 10));
        Assert.True(On<MouseOrbit>());
        Assert.Equal("campos7", Cam.GetComponent<MouseOrbit>().Target.name);
        Assert.Equal(15f, Vector3.Distance(Cam.transform.position, Cam.GetComponent<MouseOrbit>().Target.position), 2);
    }

    [Fact]
    public void ElectricEngineSwapsItsPantographsOnCameraThenSparksAndReturnsToTheView()
    {
        Drive("Morning", "Clear", onEngine: ElectricEngine);
        Assert.Equal(4, Game.gameData.engine_id);
        // The levers show when the raised arm is up: the camera still looks at the pantographs, the spark is heard.
        Assert.Equal("pantograph", Parent);
        Assert.Equal(359f, Cams.panthograph11.transform.eulerAngles.x, 0);   // the front arm lowered
        Assert.InRange(Cams.panthograph21.transform.eulerAngles.x, 338f, 339.01f);   // the rear arm raised
        Assert.True(Sound.SparkSound.isPlaying);
        Host.RunSeconds(1.1f);
        Assert.Equal("pos0", Parent);                                  // a second later, back in the driver's view
    }

    // ---- T15 sounds ----

    [Fact]
    public void T15EngineFollowsTheThrottleAndTheHornPlaysWhileHeld()
    {
        TrackRun.Drive(gameplayOn: new[] { 0 });                      // the brake lever shown
        Assert.False(Sound.hornSound.isPlaying);                       // no horn until pressed
        Assert.Equal(0.9f, Sound.engine.pitch, 3);
        Assert.Equal(0.2f, Sound.engine.volume, 3);
        TrackRun.Drag("accCollider", 130);
        Host.RunFrame();
        float pitch = Sound.engine.pitch, volume = Sound.engine.volume;
        Assert.True(pitch > 0.9f && volume > 0.2f);
        TrackRun.Drag("accCollider", 200);
        Host.RunFrame();
        Assert.True(Sound.engine.pitch > pitch && Sound.engine.volume > volume);

        Program.Run("press Horn");
        Host.RunSeconds(1);
        Assert.True(Sound.hornSound.isPlaying);
        Program.Run("release Horn");
        Assert.False(Sound.hornSound.isPlaying);
        Program.Run("press Horn");
        Host.RunSeconds(4);                                            // longer than the horn clip: it ends by itself
        Assert.False(Sound.hornSound.isPlaying);
        Program.Run("release Horn");

        float released = Sound.brake_sound.volume;
        TrackRun.Drag("accCollider", -400);
        TrackRun.Drag("brakeCollider", 400);
        Assert.True(PlayerTrainManager.speed > 0);
        Assert.True(Sound.brake_sound.volume > released);              // brake noise follows the lever while the train moves
        TrackRun.RunUntil(() => PlayerTrainManager.speed == 0, 60);
        Host.RunFrame();
        Assert.Equal(0f, Sound.brake_sound.volume);
    }

    [Fact]
    public void JunctionSoundPlaysAtTheFarEndOfALongConnectorWithItsBandsPitch()
    {
        // The Hill Line's switch has thirteen control points; the train comes onto it from CP012, on the branch.
        TrackRun.Drive("Riverside Junction", "Hill View");
        Assert.Equal("CP012", TrackRun.Train.track_item[0].name);
        TrackRun.Drag("accCollider", 400);
        AudioSource[] junction = Sound.trackinteraction_EngineSound;
        Assert.True(TrackRun.RunUntil(() => junction.Any(a => a.isPlaying), 60));
        Assert.True(TrackRun.Train.is_connecting_spline);
        float v = Mathf.Abs(TrackRun.Train.current_speed);
        Assert.InRange(v, 14.1f, 22f);                                 // the third band: 13..21 spread over pitch 0.5..1
        Assert.True(junction[1].isPlaying);
        Assert.Equal(0.5f + 0.5f * (v - 13f) / 8f, junction[1].pitch, 2);
    }

    [Fact]
    public void TrackSoundsTurnToBridgeAndTunnelSoundsInsideTheirBounds()
    {
        TrackRun.Drive();
        TrackRun.Drag("accCollider", 130);
        Host.RunSeconds(3);
        CompartmentSoundManager nearest = UnityEngine.Object.FindObjectsOfType<CompartmentSoundManager>()[0];
        Assert.InRange(nearest.TrainSpeed, 0.01f, 0.3f);               // slow: the first track layer, pitch and volume by speed
        Assert.InRange(nearest.TrackSounds[0].pitch, 0.38f, 1.45f);
        Assert.True(nearest.TrackSounds[0].volume > 0.5f);
        Assert.All(nearest.TrackSounds, a => Assert.True(a.isPlaying));
        // The loudest bridge (0) or tunnel (1) sound that plays.
        Func<int, float> special = i => UnityEngine.Object.FindObjectsOfType<CompartmentSoundManager>().Max(c => c.special_Sound[i].isPlaying ? c.special_Sound[i].volume : 0f);
        Assert.True(TrackRun.RunUntil(() => WeatherInitialiser.bridgeSound_ON, 120));
        Host.RunFrame();
        Assert.Equal(1f, special(0));
        Assert.All(UnityEngine.Object.FindObjectsOfType<CompartmentSoundManager>(), c => Assert.Equal(0.5f, c.TrackSounds[0].volume));
        Assert.True(TrackRun.RunUntil(() => !WeatherInitialiser.bridgeSound_ON, 60));
        Host.RunSeconds(1);
        Assert.Equal(0f, special(0));                                  // faded out past the bridge
        Assert.True(TrackRun.RunUntil(() => WeatherInitialiser.tunnelBounds_ON, 120));
        Host.RunFrame();
        Assert.Equal(1f, special(1));
    }

    [Fact]
    public void GeneratorCarHumsAndStationsAnnounce()
    {
        Drive("Morning", "Clear", onCoach: () => GameRun.Click("coachButton2"));     // chair cars with a power car at the end
        AudioSource hum = Sound.generator;
        Assert.True(hum.isPlaying && hum.loop);
        CompartmentController next = Sound.compartments[Sound.compartments.IndexOf(hum.GetComponent<CompartmentController>()) + 1];
        Assert.Equal(CoachModel.Generator, next.coachmodeltype);      // heard from the coupling in front of the power car

        AudioSource announcement = GameObject.Find("Palm Bay Up").GetComponent<AmbientStationSound>().anouncement[0];
        Assert.True(TrackRun.RunUntil(() => announcement.isPlaying, 15));
        Assert.True(TrackRun.RunUntil(() => !announcement.isPlaying, 15));
        Assert.True(TrackRun.RunUntil(() => announcement.isPlaying, 15));   // and again after a pause
    }

    // ---- T16 weather and time of day ----

    [Fact]
    public void T16RainAtNightAndClearAtNoonSetTheirSkyFogLightAndRain()
    {
        Drive("Night", "Rain");
        GameObject sky = GameObject.Find("GameScene").transform.FindChild("Sky(Clone)").gameObject;
        Light sun = WeatherInitialiser.dirLight;
        Assert.False(sky.activeSelf);
        Assert.False(sun.gameObject.activeInHierarchy);
        Assert.True(GameObject.Find("NightLight").activeSelf);
        Assert.True(CameraControls.headLight.activeSelf && CameraControls.cabinLight.activeSelf);
        Assert.False(RenderSettings.fog);
        Assert.Equal(new Color32(71, 71, 71, 255), (Color32)RenderSettings.ambientLight);
        Assert.Equal("sKY-17", sky.GetComponent<Renderer>().materials[0].mainTexture.name);
        Assert.True(Game.weatherInitialiser.Rain.activeSelf || WeatherInitialiser.rainOutside.activeSelf);

        Drive("Noon", "Clear");
        sky = GameObject.Find("Sky(Clone)");
        sun = WeatherInitialiser.dirLight;
        Assert.True(sky.activeSelf);
        Assert.Equal("sKY-11", sky.GetComponent<Renderer>().materials[0].mainTexture.name);
        Assert.True(sun.gameObject.activeInHierarchy);
        Assert.Equal(0.2f, sun.intensity);
        Assert.Equal(70f, sun.transform.localEulerAngles.x, 3);
        Assert.Equal(new Color32(255, 255, 255, 255), (Color32)RenderSettings.ambientLight);
        Assert.False(RenderSettings.fog);
        Assert.Null(GameObject.Find("NightLight"));
        Assert.False(CameraControls.headLight.activeSelf);
        Assert.False(Game.weatherInitialiser.Rain.activeSelf || Game.weatherInitialiser.Storm.activeSelf || WeatherInitialiser.rainOutside.activeSelf);
    }

    [Fact]
    public void RainFallsOutsideAndStopsUnderAStationRoof()
    {
        Drive("Morning", "Rain");
        GameObject rain = Game.weatherInitialiser.Rain;
        Assert.Equal("pos0", Parent);                                  // the driver's cab stands under Palm Bay's roof
        Assert.False(rain.activeSelf);
        Assert.True(WeatherInitialiser.rainOutside.activeSelf);
        Assert.Equal(0.07f, WeatherInitialiser.dirLight.intensity);
        Assert.Equal(new Color32(100, 100, 100, 255), (Color32)RenderSettings.ambientLight);
        TrackRun.Drag("accCollider", 130);
        Assert.True(TrackRun.RunUntil(() => rain.activeSelf, 60));
        Assert.True(Cam.transform.position.z > 380f);                  // out in the open
        Assert.False(WeatherInitialiser.rainOutside.activeSelf);
        Assert.True(Cams.rainChild[1].activeSelf && !Cams.rainChild[0].activeSelf);   // the cab view shows the rain on its windows
    }

    [Fact]
    public void StormFlashesLightningWithThunderAndFogFillsTheAir()
    {
        Drive("Morning", "Storm");
        Light sun = WeatherInitialiser.dirLight;
        Assert.True(sun.GetComponent<Lightning>().enabled);
        Assert.True(TrackRun.RunUntil(() => sun.enabled && sun.intensity > 1.4f, 30));
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.name == "One shot audio" && a.clip.name == "thunder" && a.isPlaying);
        Assert.True(TrackRun.RunUntil(() => !sun.enabled, 1));         // a flash lasts under a second

        Drive("Morning", "Fog");
        Assert.True(RenderSettings.fog);
        Assert.Equal(FogMode.ExponentialSquared, RenderSettings.fogMode);
        Assert.Equal(0.012f, RenderSettings.fogDensity);
        Assert.Equal(new Color32(128, 128, 128, 255), (Color32)RenderSettings.fogColor);
    }
}
