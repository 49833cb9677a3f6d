/*
 * Exercises the level's shared systems by stepping a fresh Level and reading the results. Reads go
 * through public fields, through Level.Get on private fields, and through static hooks:
 * AudioSource.played for sounds and EditorWindow.focusedWindow for the editor tool. Destroyed
 * effects are checked with == null, because Unity's overloaded equality reports destroyed objects
 * as null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using Xunit;

/// <summary>
/// Sound, sorting, background, camera, effects, butterfly, set-up, quit and the editor tool.
/// </summary>
public class WorldTests
{
    readonly Level level = new Level();

    [Fact]
    public void SoundsTakeTheChannelsInTurnAtARandomPitchAndMusicHasItsOwnSource()
    {
        var played = new List<(AudioSource source, float pitch)>();
        // The pitch is copied as each play happens, since a reused source gets a new pitch on its
        // next play.
        AudioSource.played += s => played.Add((s, s.pitch));
        var swing = Level.Get<GameSound>(Level.Get<Equipment>(level.player, "weapon"), "swingSound");
        // Each of the 17 plays uses a different x, so every play can be identified by its source's
        // position.
        for (int i = 0; i < 17; i++) swing.Play(new Vector3(i, 0, 0));

        Assert.Equal(16, played.Take(16).Select(p => p.source).Distinct().Count());
        // Sixteen distinct sources followed by reuse of the first means sixteen channels taken in
        // turn.
        Assert.Same(played[0].source, played[16].source);
        Assert.Equal(new Vector3(16, 0, 0), played[16].source.transform.position);
        Assert.All(played, p => Assert.InRange(p.pitch, 0.9f, 1.1f));
        // Every pitch lies within 0.9 to 1.1, and they are not all the same.
        Assert.True(played.Select(p => p.pitch).Distinct().Count() > 1);

        var clip = AudioClip.Create("Theme");
        AudioSystem.inst.PlayMusic(clip);
        // Music goes to its own source, not to one of the channels.
        Assert.Same(level.music, played.Last().source);
        Assert.Same(clip, level.music.clip);
    }

    [Fact]
    public void LimbsSortAroundTheDepthAndResortWhenItChangesButPropsSortOnce()
    {
        level.Run("-");
        // The five limbs get consecutive orders centred on -100.
        Assert.Equal(new[] { -102, -101, -100, -99, -98 }, level.playerLimbs.Select(l => l.sortingOrder));
        level.Run("W", 20);
        var front = level.playerLimbs[0].sortingOrder;
        Assert.True(front < -102);
        // Walking W lowers the base order, and the limbs are re-sorted as five consecutive values
        // again.
        Assert.Equal(Enumerable.Range(front, 5), level.playerLimbs.Select(l => l.sortingOrder));

        Assert.Equal(-150, level.rock.sortingOrder);
        level.rock.transform.position = Vector3.zero;
        level.Run("-");
        // The rock keeps -150 after being moved, so props are sorted once.
        Assert.Equal(-150, level.rock.sortingOrder);
    }

    [Fact]
    public void BackgroundScrollsByHalfTheCameraAndWrapsItsTiles()
    {
        level.Run("A", 250);
        // Stopped, so the camera that the tiles read is where Follow left it.
        level.Run("-", 12);
        var shift = level.camera.position.x * 0.5f;
        Assert.True(shift < -4);
        // With a shift below -4, tile 0 sits 8 ahead of tile 1. For example, a shift of -5 puts
        // tile 1 at -1 and tile 0 at 7.
        Assert.Equal(4 + shift, level.tiles[1].transform.localPosition.x, 3);
        Assert.Equal(12 + shift, level.tiles[0].transform.localPosition.x, 3);
    }

    [Fact]
    public void CameraFollowsThePlayerAtItsOffset()
    {
        level.Run("D+W", 30);
        Assert.True(level.playerGFX.position.x > 0.5f);
        // The camera follows the graphics, not the body, at offset (0, 1, -10).
        Assert.Equal(level.playerGFX.position + new Vector3(0, 1, -10), level.camera.position);
    }

    [Fact]
    public void EffectsFadeInAndShakeThenVanish()
    {
        level.Run("-", 10);
        var notice = Object.FindObjectOfType<SpriteEffect>();
        Assert.InRange(notice.sr.color.a, 0.2f, 0.6f);
        // Ten frames in, the Notice effect is still partly transparent and tilted.
        Assert.NotEqual(0, notice.transform.localEulerAngles.z);

        level.Run("-", 20);
        Assert.Equal(Color.white, notice.sr.color);
        Assert.Equal(0, notice.transform.localEulerAngles.z);
        level.Run("-", 21);
        // By 51 frames the effect has destroyed itself.
        Assert.True(notice == null);

        level.Run("A", 90);
        var info = Object.FindObjectOfType<UIEffect>();
        Assert.True(info != null);
        level.Run("-", 100);
        // The ChestInfo UI effect shown on entering the zone also vanishes later.
        Assert.True(info == null);
    }

    [Fact]
    public void ButterflyFlapsAndDriftsAroundWhereItWasPlacedFacingItsWay()
    {
        var butterfly = Object.FindObjectOfType<Butterfly>();
        var wings = level.butterflyWings.GetComponent<SpriteRenderer>();
        var frame = wings.sprite;
        level.Run("-", 11);
        Assert.NotEqual(frame, wings.sprite);

        level.Run("-", 140);
        var target = Level.Get<Vector3>(butterfly, "target");
        var lastPos = Level.Get<Vector3>(butterfly, "lastPos");
        Assert.NotEqual(lastPos, level.butterflyWings.position);
        // The target stays within 2 of (2, 0, 0) on the floor plane, ignoring y.
        Assert.True(new Vector3(target.x - 2, 0, target.z).magnitude <= 2);
        // The wings face 180 when the target lies left of the last position, and 0 otherwise.
        Assert.Equal(target.x < lastPos.x ? 180 : 0, level.butterflyWings.eulerAngles.y);
    }

    [Fact]
    public void LevelIsTurnedIntoTheFloorAndTheCrateIsPlacedOnce()
    {
        // The level physics is rotated 90 degrees about x so that it lies as the floor.
        Assert.Equal(new Vector3(90, 0, 0), level.levelPhysics.eulerAngles);
        Assert.Equal(new Vector3(6, 0, 2), level.crate.position);

        level.crateMarker.position = Vector3.zero;
        level.Run("-", 50);
        Assert.Equal(0, level.player.transform.position.y, 2);
        // Moving the marker afterwards leaves the crate where it is, so it is placed only once.
        Assert.Equal(new Vector3(6, 0, 2), level.crate.position);
    }

    [Fact]
    public void EscapeQuitsAndNoFrameRunsAfter()
    {
        level.Run("Escape");
        Assert.True(level.quit);
        var time = Time.time;
        level.Run("-", 5);
        // Time.time does not advance once quit is set.
        Assert.Equal(time, Time.time);
    }

    [Fact]
    public void MenuOpensTheEditorWindowThenFocusesTheSameOne()
    {
        // Looks up the static method that carries the Tools/Cycle2DEditor menu item.
        var menu = typeof(Cycle2DEditor).GetMethods().Single(m => m.GetCustomAttribute<MenuItem>()?.menuItem == "Tools/Cycle2DEditor");
        menu.Invoke(null, null);
        var window = EditorWindow.focusedWindow;
        Assert.IsType<Cycle2DEditor>(window);
        menu.Invoke(null, null);
        // A second menu call focuses the existing window instead of opening another one.
        Assert.Same(window, EditorWindow.focusedWindow);
    }
}
