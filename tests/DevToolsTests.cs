/*
 * Runs each developer-tool component in the developer scene, which the constructor loads for every
 * test, and checks what each one does. The checks cover the spawn-and-disable stress object, a
 * pseudo player driven by the arrow keys, and a camera switcher that keeps one camera active. They
 * also cover two water components that set shader keywords and a light-direction vector, and a
 * paint pad that draws under the held mouse. The tests step the engine by hand or wait through
 * host commands, so the timings asserted are in frames and seconds.
 */
using System.Linq;
using GamePlayer;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld.Water;
using Xunit;

/// <summary>The developer tools, each through the developer scene as the host loads it.</summary>
public class DevToolsTests : GameTest
{
    public DevToolsTests()
    {
        // Each test gets a fresh game that has already loaded the developer scene, so `Find` can
        // locate that scene's components.
        Start().Execute("load " + Tables.DevScene);
    }

    [Fact]
    public void TestDestroySpawnsAHundredAndTurnsTenOffEveryHalfSecond()
    {
        TestDestroy stress = Find<TestDestroy>();
        Assert.Equal(100, stress.InstantiatedObjs.Count);
        // All hundred objects spawn at height 5, with x between -25 and 25; the 3 is the number of
        // decimal places compared.
        Assert.All(stress.InstantiatedObjs, o => Assert.Equal(5f, o.transform.position.y, 3));
        Assert.All(stress.InstantiatedObjs, o => Assert.InRange(o.transform.position.x, -25f, 25f));
        Host.Execute("wait 0.6");
        // Each half second removes ten: after 0.6 seconds one batch has gone (90 left), and after
        // 1.6 seconds three have gone (70 left).
        Assert.Equal(90, stress.InstantiatedObjs.Count);
        Host.Execute("wait 1");
        Assert.Equal(70, stress.InstantiatedObjs.Count);
        // The removed clones are gone from the scene and are not left behind as inactive objects.
        Assert.Equal(0, Engine.Objects.Count(g => g.name.EndsWith("(Clone)") && !g.activeSelf));
    }

    [Fact]
    public void PseudoPlayerMovesWhileAnArrowIsHeldAndStopsOnRelease()
    {
        Transform mover = Find<PseudoPlayerController>().transform;
        Input.SetKey(KeyCode.UpArrow, true);
        Engine.Step();
        Engine.Step();
        Engine.Step();
        // Three frames with Up held give z = 3, so the pseudo player moves one unit along z per
        // frame.
        Assert.Equal(3f, mover.position.z, 3);
        Input.SetKey(KeyCode.UpArrow, false);
        Host.Execute("wait 0.5");
        // After release, half a second of frames leaves z where it was, so the movement happens
        // only while the key is held.
        Assert.Equal(3f, mover.position.z, 3);
        Host.Execute("key LeftArrow");
        // One left-arrow press moves the player to x = -1, one unit along x.
        Assert.Equal(-1f, mover.position.x, 3);
    }

    [Fact]
    public void SwitchCameraLeavesExactlyOneCameraActive()
    {
        CameraManager manager = Find<CameraManager>();
        manager.switchCamera(CameraManager.Cameras.PLAYER_FOLLOW_CAMERA);
        Assert.True(manager.playerFollowCamera.activeSelf);
        Assert.False(manager.specialEffectsCamera.activeSelf);
        Host.Execute("send CameraManager switchCamera SPECIAL_EFFECTS_CAMERA");
        Assert.False(manager.playerFollowCamera.activeSelf);
        Assert.True(manager.specialEffectsCamera.activeSelf);
        // Switching by command also records the choice in `activeCamera`.
        Assert.Equal(CameraManager.Cameras.SPECIAL_EFFECTS_CAMERA, manager.activeCamera);
    }

    [Fact]
    public void SpecialEffectsCameraSitsAtThePlayerLessItsOffsetWhenEnabled()
    {
        CameraManager manager = Find<CameraManager>();
        Transform player = Find<PseudoPlayerController>().transform;
        // Active from the scene's start, it took its place at its first enable too.
        Assert.Equal(player.position + new Vector3(0f, 200f, 2f), manager.specialEffectsCamera.transform.position);
        player.position = new Vector3(1f, 2f, 3f);
        manager.switchCamera(CameraManager.Cameras.PLAYER_FOLLOW_CAMERA);
        manager.switchCamera(CameraManager.Cameras.SPECIAL_EFFECTS_CAMERA);
        // Player (1, 2, 3) plus the offset (0, 200, 2) gives (1, 202, 5); switching away and back
        // is what re-enables the camera so that it repositions.
        Assert.Equal(new Vector3(1f, 202f, 5f), manager.specialEffectsCamera.transform.position);
    }

    [Fact]
    public void DisplaceTogglesTheWaterKeywordsAndSpecularLightingWritesTheLightDirection()
    {
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
        Find<Displace>().enabled = false;
        // Disabling `Displace` reverses both keywords, so exactly one of ON and OFF is set at any
        // time.
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));

        SpecularLighting lighting = Find<SpecularLighting>();
        Vector3 forward = lighting.specularLight.forward;
        Vector4 written = lighting.GetComponent<WaterBase>().sharedMaterial.GetVector("_WorldLightDir");
        Assert.Equal(forward.x, written.x, 4);
        Assert.Equal(forward.z, written.z, 4);
        // Only x and z of the light's forward vector are compared with the written vector, and its
        // w is 0.
        Assert.Equal(0f, written.w);
    }

    [Fact]
    public void DrawPaintsARedDiscUnderTheHeldMouseAndDiscoveryTurnsThePadRed()
    {
        draw pad = Find<draw>();
        Texture2D texture = (Texture2D)pad.img.texture;
        // The pad starts fully transparent.
        Assert.Equal(Color.clear, texture.GetPixel(32, 32));
        Input.mousePosition = new Vector3(64f, 64f, 0f);
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        Engine.Step();
        // For this pad, the mouse at (64, 64) paints around pixel (32, 32), so the pixel check is
        // made in texture coordinates.
        Assert.Equal(Color.red, texture.GetPixel(32, 32));
        Assert.Equal(Color.red, texture.GetPixel(41, 32));
        // The disc reaches 9 pixels from the center (41 is red) but not 12 (44 stays clear).
        Assert.Equal(Color.clear, texture.GetPixel(44, 32));
        Assert.Equal(Color.clear, texture.GetPixel(100, 100));
        pad.OnImageDiscovered();
        // Discovering the image turns the whole pad red, including pixels far from the disc.
        Assert.Equal(Color.red, texture.GetPixel(100, 100));
    }
}
