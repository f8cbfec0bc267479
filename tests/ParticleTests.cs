/*
 * Tests a canvas particle system that spawns particle copies as children of its own transform,
 * counting the active children as live particles. The tests cover timed emission with its start
 * and finish events, looping and infinite duration, pooled bursts, stopping, clearing and
 * disabling, how position, rotation, scale and alpha change over a lifetime for three prefab
 * kinds, and the inspector buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ParticleTests : SceneTest
{
    GTCanvasParticleSystem Particles => scene.particles;

    [Fact]
    public void EmitsPerSecondForItsDurationThenFinishes()
    {
        int started = 0, finished = 0;
        // Looping is turned off before Start so that emission ends after one duration.
        Particles.loop = false;
        Particles.onStart.AddListener(() => started++);
        Particles.onFinished.AddListener(() => finished++);
        scene.Start();

        ExampleScene.Frames(0.5f);
        Assert.True(Particles.IsActive);
        // The range allows for frame timing in the emitted count.
        Assert.InRange(ActiveChildren(Particles), 12, 17);
        ExampleScene.Frames(1.2f);
        Assert.False(Particles.IsActive);
        Assert.Equal(0, ActiveChildren(Particles));
        // Each event fires exactly once over the run.
        Assert.Equal(1, started);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void LoopAndInfiniteDurationKeepSpawning()
    {
        scene.Start();
        ExampleScene.Frames(3);
        Assert.True(Particles.IsActive);

        Particles.loop = false;
        // Infinite duration keeps emitting even with looping off.
        Particles.infiniteDuration = true;
        Particles.StartSpawning();
        ExampleScene.Frames(3);
        Assert.True(Particles.IsActive);
        Assert.True(ActiveChildren(Particles) > 10);
    }

    [Fact]
    public void BurstsReuseThePooledCopies()
    {
        // With startOnEnable off, Start spawns nothing, and no child copies exist yet.
        Particles.startOnEnable = false;
        Particles.particleBurstCount = 3;
        scene.Start();
        Assert.Equal(0, Particles.transform.childCount);

        Particles.Burst(5);
        Assert.Equal(5, ActiveChildren(Particles));
        // A burst spawns particles without making the system active.
        Assert.False(Particles.IsActive);
        ExampleScene.Frames(1);
        Assert.Equal(0, ActiveChildren(Particles));

        Particles.particlesPerSecond = 0;
        // With a zero rate, starting emits just the burst count of three, reusing three of the
        // five pooled copies, so childCount stays 5.
        Particles.StartSpawning();
        Assert.Equal(3, ActiveChildren(Particles));
        Assert.Equal(5, Particles.transform.childCount);
        EngineLoop.Step(0.01f);
        Assert.Equal(3, ActiveChildren(Particles));
        ExampleScene.Frames(1.1f);
        Assert.Equal(3, ActiveChildren(Particles));
    }

    [Fact]
    public void StopSpawningKeepsParticlesWhileClearAndDisableRemoveThem()
    {
        scene.Start();
        ExampleScene.Frames(0.3f);
        // Stopping ends emission but leaves live particles running.
        Particles.StopSpawning();
        int alive = ActiveChildren(Particles);
        EngineLoop.Step(0.01f);
        Assert.Equal(alive, ActiveChildren(Particles));

        Particles.Clear();
        Assert.Equal(0, ActiveChildren(Particles));
        Particles.ContinueSpawning();
        ExampleScene.Frames(0.3f);
        // clearOnDisable is on by default, so deactivating removes every particle.
        Particles.gameObject.SetActive(false);
        Assert.Equal(0, ActiveChildren(Particles));

        Particles.clearOnDisable = false;
        Particles.gameObject.SetActive(true);
        ExampleScene.Frames(0.3f);
        Particles.gameObject.SetActive(false);
        // With clearOnDisable off, particles survive deactivation.
        Assert.True(ActiveChildren(Particles) > 0);

        var particle = (RectTransform)Particles.transform.GetChild(Particles.transform.childCount - 1);
        Vector2 frozenAt = particle.anchoredPosition;
        Particles.gameObject.SetActive(true);
        EngineLoop.Step(0.01f);
        // A surviving particle resumes moving after reactivation.
        Assert.NotEqual(frozenAt, particle.anchoredPosition);
    }

    [Fact]
    public void MovesTurnsScalesAndTintsOverLifetime()
    {
        var raw = ExampleScene.Add<RawImage>(scene.prefabs, "Raw");
        raw.gameObject.AddComponent<CanvasGroup>();
        var custom = ExampleScene.Add<GTCustomCanvasParticle>(scene.prefabs, "Custom");
        custom.image = ExampleScene.Add<Image>(custom.gameObject, "Child");
        Particles.startOnEnable = false;
        Particles.lifetime = 1;
        Particles.startRotation = new Vector3(0, 0, 10);
        Particles.rotationSpeed = new Vector3(0, 0, 90);
        Particles.scaleUniform = false;
        Particles.startScale = new Vector2(2, 3);
        Particles.scaleYOverLifetime = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        scene.Start();

        // One burst per prefab kind makes children 0, 1 and 2 an Image particle, a RawImage with a
        // CanvasGroup, and a custom particle whose image is a child.
        foreach (var spawnable in new[] { scene.particles.spawnableObjects[0], (RectTransform)raw.transform, (RectTransform)custom.transform })
        {
            Particles.spawnableObjects = new[] { spawnable };
            Particles.Burst(1);
        }
        var particles = new RectTransform[3];
        for (int i = 0; i < 3; i++)
            particles[i] = (RectTransform)Particles.transform.GetChild(i);
        Vector2 start = particles[0].anchoredPosition;
        ExampleScene.Frames(0.5f);

        Assert.InRange(particles[0].anchoredPosition.y - start.y, 45, 55);
        // At half of the one-second lifetime, the rotation is 10 + 90 × 0.5 = 55 degrees.
        Assert.InRange(particles[0].localEulerAngles.z, 54, 56);
        Assert.InRange(particles[0].localScale.x, 1.99f, 2.01f);
        // Scale is not uniform, so x keeps its start of 2, while y is 3 × curve(0.5) = 1.5.
        Assert.InRange(particles[0].localScale.y, 1.45f, 1.55f);
        // Alpha fades to about 0.5 at half life on each kind's image, and on the RawImage's
        // CanvasGroup too.
        Assert.InRange(particles[0].GetComponent<Image>().color.a, 0.45f, 0.55f);
        Assert.InRange(particles[1].GetComponent<RawImage>().color.a, 0.45f, 0.55f);
        Assert.InRange(particles[1].GetComponent<CanvasGroup>().alpha, 0.45f, 0.55f);
        Assert.InRange(particles[2].GetComponentInChildren<Image>().color.a, 0.45f, 0.55f);
    }

    [Fact]
    public void EditorButtonsPreviewOutsidePlayMode()
    {
        // Dispose leaves Application.isPlaying false, so these buttons run outside play mode.
        scene.root.SetActive(true);
        Press(Particles, "► PLAY");
        ExampleScene.Frames(0.5f);
        Assert.True(ActiveChildren(Particles) > 10);

        Press(Particles, "■ STOP");
        ExampleScene.Frames(0.1f);
        Assert.Equal(0, ActiveChildren(Particles));

        Press(Particles, "Burst 20");
        Assert.Equal(20, ActiveChildren(Particles));
        ExampleScene.Frames(0.6f);
        Assert.Equal(0, ActiveChildren(Particles));
    }
}
