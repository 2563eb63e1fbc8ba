/*
 * These tests cover the dialog components, input-driven and timed scene changes, and the
 * DontDestroyOnLoad component. Dialog() puts a DialogSystem, its text and its audio source on one
 * object and returns the text and audio for assertions. Scene reads the active scene's name, and
 * AssertLoadsAfter brackets a delayed load between a check just before its time and one just
 * after.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests : SceneTest
{
    static (TextMeshProUGUI text, AudioSource audio) Dialog()
    {
        var dialog = new GameObject("Dialog");
        var system = dialog.AddComponent<DialogSystem>();
        (system.text, system.audioSource) = (dialog.AddComponent<TextMeshProUGUI>(), dialog.AddComponent<AudioSource>());
        return (system.text, system.audioSource);
    }

    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void DialogTriggerSpeaksOnceWithItsClipAndTheLineHidesLater()
    {
        var (text, audio) = Dialog();
        var trigger = Box(Vector3.zero, 2, true).AddComponent<DialogTrigger>();
        (trigger.line, trigger.clip) = ("Hello there", new AudioClip("hello"));
        // The trigger box's edge is at z = 1, so a body at z = 1.8 moving at -10 enters it within
        // the first 0.1 s.
        Body(new Vector3(0, 0, 1.8f)).velocity = new Vector3(0, 0, -10);
        Engine.Run(0.1f);
        Assert.Equal(("Hello there", trigger.clip, true), (text.text, audio.clip, audio.isPlaying));
        // The trigger deactivates itself after the first entry, so it can speak only once.
        Assert.False(trigger.gameObject.activeSelf);
        // At about 1.68 s the line is still shown, and by 1.78 s it has been cleared.
        Engine.Run(1.58f);
        Assert.Equal("Hello there", text.text);
        Engine.Run(0.1f);
        Assert.Equal("", text.text);
    }

    [Fact]
    public void DialogOnDestroySpeaksAndNothingHappensWithoutADialogSystem()
    {
        var (text, audio) = Dialog();
        var speaker = new GameObject("Speaker").AddComponent<DialogOnDestroy>();
        speaker.line = "Bye";
        Object.Destroy(speaker.gameObject);
        Engine.Step();
        Assert.Equal(("Bye", false), (text.text, audio.isPlaying));
        // With the dialog object destroyed, Speak must leave the earlier text unchanged.
        Object.Destroy(text.gameObject);
        Engine.Step();
        DialogSystem.Speak("Anyone?", new AudioClip("echo"));
        Assert.Equal("Bye", text.text);
    }

    [Fact]
    public void ChangeWorldOnInputLoadsOnReleaseAndLoadSceneOnAwakeRedirects()
    {
        var change = new GameObject("Title").AddComponent<ChangeWorldOnInput>();
        (change.input, change.world) = ("Submit", "Redirect");
        Input.SetAxis("Submit", 1);
        // Holding Submit does not load anything; the load happens only after the axis returns to
        // 0.
        Engine.Run(0.1f);
        Assert.Equal("Test", Scene);
        Input.SetAxis("Submit", 0);
        Engine.Step();
        Assert.Equal("Redirect", Scene);
        var redirect = new GameObject("Redirect");
        // The object is created inactive so that scene can be set before LoadSceneOnAwake's Awake
        // runs on activation.
        redirect.SetActive(false);
        redirect.AddComponent<LoadSceneOnAwake>().scene = "Level";
        redirect.SetActive(true);
        Engine.Step();
        Assert.Equal("Level", Scene);
    }

    [Fact]
    public void GameOverLoadsThreeSecondsAfterTheDestruction()
    {
        var player = Player(Vector3.zero);
        player.AddComponent<GameOverOnDestroy>().scene = "GameOver";
        Engine.Step();
        Object.Destroy(player);
        AssertLoadsAfter(3, "GameOver");
    }

    [Fact]
    public void GameWinLoadsWinItsDelayAfterAnEntry()
    {
        Box(Vector3.zero, 2, true).AddComponent<GameWinOnTrigger>().delay = 1;
        // The trigger's edge is at z = 1, so the body enters within a frame and the delay of 1
        // counts from that entry.
        Body(new Vector3(0, 0, 1.4f)).velocity = new Vector3(0, 0, -10);
        AssertLoadsAfter(1, "Win");
    }

    // Not loaded just before the time, loaded just after it.
    static void AssertLoadsAfter(float seconds, string scene)
    {
        // Checks first at 0.04 s before the expected time and then 0.06 s after it.
        Engine.Run(seconds - 0.04f);
        Assert.Equal("Test", Scene);
        Engine.Run(0.1f);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void DontDestroyOnLoadKeepsItsObjectThroughALoad()
    {
        var kept = new GameObject("Kept");
        kept.AddComponent<DontDestroyOnLoad>();
        var other = new GameObject("Other");
        SceneManager.LoadScene("Next");
        Engine.Step();
        Assert.True(kept && !other);
        // Objects marked DontDestroyOnLoad survive LoadScene, so this one is removed to keep it
        // out of later tests.
        Object.Destroy(kept);
    }
}
