/*
 * Checks the pause menu, the camera, the ramp power-up, the end trigger and coin movement during a
 * run. Each test loads a seeded scene, adds its own objects where needed (Mover builds a
 * gravity-free body heading at the player) and steps frames until the state under test is reached.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static RunTests;
using Obj = UnityEngine.Object;

/// <summary>Pause, camera and power-ups, the end trigger and coins in a run (jobs 15, 24, 27).</summary>
public class RunScreenTests
{
    // A body without gravity at pos, moving towards the player.
    static GameObject Mover(string name, Vector3 pos, bool trigger = false)
    {
        var go = new GameObject(name);
        go.transform.position = pos;
        // A trigger collider reaches trigger callbacks such as the end trigger's, a solid one
        // collides; the body moves 20 a second towards lower z, where the player is.
        if (trigger) go.AddComponent<BoxCollider>().isTrigger = true; else go.AddComponent<BoxCollider>();
        var rb = go.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.velocity = new Vector3(0, 0, -20);
        return go;
    }

    /// <summary>
    /// Vector distance below 0.05, with both values in the failure message.
    /// </summary>
    static void Near(Vector3 want, Vector3 got) => Assert.True((want - got).magnitude < 0.05f, want + " != " + got);

    [Fact]
    public void PauseMenuPausesSetsSensitivitySoundMusicViewTiltVrAndExits()
    {
        Load("Endless", 1);
        var pm = GM.pauseCanvas.GetComponent<PauseMenu>();
        var music = GM.GetComponents<AudioSource>()[0];
        GM.Pause();
        Engine.Step();
        // Pausing stops time and drops the music pitch to zero.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, music.pitch);
        Assert.True(pm.sound.isOn && pm.music.isOn);
        Assert.Equal("Sensitivity: 80", pm.text.text);
        pm.slider.value = 120;
        pm.ValueChangeCheck();
        pm.sound.isOn = false;
        pm.Sound();
        pm.music.isOn = false;
        pm.Music();
        pm.View();
        pm.Tilt();
        Assert.Equal("Sensitivity: 120", pm.text.text);
        Assert.True(music.mute);
        Assert.Equal("Switch to third person", pm.viewText.text);
        Assert.Equal("Switch to touch controls", pm.tiltText.text);
        Assert.Equal(1, P.GetComponent<PlayerMovement>().tilt);
        // Each setting is stored as an int in PlayerPrefs under its own key.
        Assert.Equal(new[] { 120, 1, 1, 1, 1 }, new[] { "Sensitivity", "Sound", "Music", "View", "Tilt" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.True(One<followPlayer>().firstPerson);

        pm.VR();
        Engine.Step();
        Assert.Equal("cardboard", UnityEngine.XR.XRSettings.loadedDeviceName);
        // In VR every canvas renders in camera space; a second call unloads the device.
        Assert.All(Obj.FindObjectsOfType<Canvas>(), c => Assert.Equal(RenderMode.ScreenSpaceCamera, c.renderMode));
        pm.VR();
        Engine.Step();
        Assert.Equal("None", UnityEngine.XR.XRSettings.loadedDeviceName);
        Assert.Equal("Switch to VR mode", pm.vrText.text);

        Key("p");
        Assert.Equal(1, Time.timeScale);
        Assert.False(GM.pauseCanvas.activeSelf);
        // After unpausing with p, the sensitivity set in the menu becomes the sideways force.
        Assert.Equal(120, P.GetComponent<PlayerMovement>().sidewaysForce);
        Assert.InRange(music.pitch, 0.5f, 0.6f);
        Over();
        // With sound off, the game-over sound on the second audio source never plays.
        Assert.Equal(0, GM.GetComponents<AudioSource>()[1].plays);

        GM.Pause();
        Engine.Step();
        pm.Exit();
        Engine.Step();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CameraFollowsInThirdOrFirstPersonZoomsWithCheckpointSpeedAndRisesWithTheFrontRamp()
    {
        Load("Endless", 1);
        var cam = Camera.main;
        Vector3 p = P.transform.position;
        Engine.Step();
        // The third-person offset grows with the player's height: at y = 1 it is (0, 1, −5) and
        // the field of view 60.
        Near(p + new Vector3(0, (p.y + 6.25f) / 7.25f, (p.y - 37.25f) / 7.25f), cam.transform.position);
        Assert.Equal(59 + p.y, cam.fieldOfView, 1);

        var marker = new GameObject("Marker").AddComponent<markerFollow>();
        marker.player = P.transform;
        marker.offset = new Vector3(0, 2, 1);
        var ramp = new GameObject("FrontRamp");
        ramp.AddComponent<frontRamp>();
        var power = Mover("RampPowerUp", new Vector3(0, 1, 5)).AddComponent<powerUpRamp>();
        power.rampPowerUp = Engine.Prefab(ramp);
        power.player = P;
        // Waits until the power-up is gone after meeting the player.
        Game.Until(() => power == null, 1);
        Engine.Step();
        p = P.transform.position;
        Near(p + new Vector3(0, 2, 1), marker.transform.position);
        Near(p + new Vector3(0, -0.5f, 0.6f), One<frontRamp>().transform.position);
        // With the ramp on, the camera sits 3 higher and the field of view is 15 wider.
        Assert.Equal(3 + (p.y + 6.25f) / 7.25f, cam.transform.position.y - p.y, 1);
        Assert.Equal(59 + p.y + 15, cam.fieldOfView, 1);
        // A reload removes the ramp, and the camera comes back down.
        Game.Go("Endless");
        Engine.Step();
        cam = Camera.main;
        p = P.transform.position;
        Assert.Equal((p.y + 6.25f) / 7.25f, cam.transform.position.y - p.y, 1);
        Assert.Equal(59 + p.y, cam.fieldOfView, 1);

        GM.pauseCanvas.GetComponent<PauseMenu>().View();
        Engine.Step();
        // First person puts the camera at the player with no rotation.
        Near(P.transform.position, cam.transform.position);
        Assert.Equal(Quaternion.identity, cam.transform.rotation);

        Load("Checkpoint", 1);
        Game.Run(2);
        float speed = One<CheckpointManager>().speed;
        Engine.Step();
        Assert.True(speed > 41);
        // In checkpoint runs the field of view follows speed: at 45 it is 59 + 5 × 0.8 = 63.
        Assert.Equal(59 + (speed - 40) * 0.8f, Camera.main.fieldOfView, 2);
    }

    [Fact]
    public void EndTriggerCompletesTheLevel()
    {
        Load("Endless", 1);
        Game.Run(1.5f);
        Mover("End", new Vector3(0, 1.5f, 5), true).AddComponent<EndTrigger>().GameManager = GM;
        Game.Until(() => GM.completeLevelUI.activeSelf, 1);
        // The end trigger completes the level without marking the game as ended, and saves the
        // points as the Endless best.
        Assert.False(GM.gameHasEnded);
        Assert.Contains("Saving...", Debug.logs);
        Assert.Equal(Points, PlayerPrefs.GetInt("Scene0"));
        Assert.Equal("HIGHSCORE: 1", LC.highscore.text);
    }

    [Fact]
    public void CoinsMoveTowardsThePlayerFasterLaterAndGoBehindItOrBelowTheRoad()
    {
        Load("Endless", 1);
        Game.Run(1);
        CoinMovement Coin(float y)
        {
            var c = new GameObject("Coin").AddComponent<CoinMovement>();
            c.transform.position = new Vector3(0, y, 10);
            (c.rb = c.gameObject.AddComponent<Rigidbody>()).useGravity = false;
            return c;
        }
        var coin = Coin(1);
        var low = Coin(-5);
        float t = Time.timeSinceLevelLoad;
        Engine.Step();
        // A coin below the road is destroyed on its first step.
        Assert.True(low == null);
        // The expected force adds 0.02 to the time read before the step: at t = 1 it is 2000 + 5 ×
        // 1.02 = 2005.1.
        Assert.Equal(2000 + 5 * (t + 0.02f), coin.forwardForce, 1);
        Game.Run(0.5f);
        Assert.InRange(coin.transform.position.z, 0, 8);
        // Within another second the coin is destroyed.
        Game.Until(() => coin == null, 1);
        Game.NoErrors();
    }
}
