// J21: the small parts, each through its public calls.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.PostProcessing;
using halloween;
using Xunit;

public class SmallPartTests
{
    /// <summary>
    /// The position is set before AddComponent, so a component that reads its place when it starts
    /// sees it there. The object is named after the type.
    /// </summary>
    static T Make<T>(Vector3 position) where T : Component, new()
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.localPosition = position;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The shake moves the object within one frame and, after 0.3 s, puts it back exactly where it
    /// started.
    /// </summary>
    [Fact]
    public void J21_CameraShake_shakes_then_returns_to_its_place()
    {
        World.Start();
        CameraShake shake = Make<CameraShake>(new Vector3(1f, 2f, 0f));
        shake.StartShake(0.1f);
        Host.Step(1);
        Assert.NotEqual(new Vector3(1f, 2f, 0f), shake.transform.localPosition);
        Host.Wait(0.3f);
        Assert.Equal(new Vector3(1f, 2f, 0f), shake.transform.localPosition);
    }

    /// <summary>
    /// Starting at x −3.5, the bat is at x 0 after 5 s, halfway to +3.5, and has been destroyed by
    /// 10.1 s.
    /// </summary>
    [Fact]
    public void J21_BatWarning_flies_to_the_mirrored_x_then_is_gone()
    {
        World.Start();
        BatWarning bat = Make<BatWarning>(new Vector3(-3.5f, 0.5f, 0f));
        Host.Wait(5f);
        Assert.Equal(0f, bat.transform.localPosition.x, 1);
        Host.Wait(5.1f);
        Assert.True(bat == null);
    }

    /// <summary>
    /// Gravity is off, so only the ghost's own steering turns it. Aiming far below raises the dot
    /// product of its right vector with straight down.
    /// </summary>
    [Fact]
    public void J21_HGhost_steers_toward_its_target_and_is_gone_after_its_lifetime()
    {
        World.Start();
        GameObject go = new GameObject("HGhost");
        go.AddComponent<Rigidbody2D>().gravityScale = 0f;
        HGhost ghost = go.AddComponent<HGhost>();
        ghost.SetTarget(new Vector3(0f, -20f, 0f));
        float before = Vector2.Dot(go.transform.right, new Vector2(0f, -1f));
        Host.Wait(0.5f);
        Assert.True(Vector2.Dot(go.transform.right, new Vector2(0f, -1f)) > before);
        Host.Wait(5f);
        Assert.True(ghost == null);
    }

    /// <summary>
    /// After one frame the monster sits 300 below its start of 10, at −290. ShowChar brings it back
    /// to 10 and HideChar returns it to −290, each within 0.4 s.
    /// </summary>
    [Fact]
    public void J21_Monster_slides_in_and_out()
    {
        World.Start();
        Monster monster = Make<Monster>(new Vector3(0f, 10f, 0f));
        Host.Step(1);
        Assert.Equal(-290f, monster.transform.localPosition.y);
        monster.ShowChar();
        Host.Wait(0.4f);
        Assert.Equal(10f, monster.transform.localPosition.y, 3);
        monster.HideChar();
        Host.Wait(0.4f);
        Assert.Equal(-290f, monster.transform.localPosition.y, 3);
    }

    /// <summary>
    /// One second of the up arrow at acceleration 50 spins the body past −7 around x and sets
    /// _MotionAmount to 0.25. Two seconds of the down arrow turn the spin positive.
    /// </summary>
    [Fact]
    public void J21_ExampleWheelController_turns_with_the_arrow_keys_and_sets_the_motion_amount()
    {
        World.Start();
        GameObject go = new GameObject("Wheel");
        Rigidbody body = go.AddComponent<Rigidbody>();
        Renderer renderer = go.AddComponent<Renderer>();
        ExampleWheelController wheel = go.AddComponent<ExampleWheelController>();
        wheel.acceleration = 50f;
        wheel.motionVectorRenderer = renderer;
        Input.SetKey(KeyCode.UpArrow, true);
        Host.Wait(1f);
        Input.SetKey(KeyCode.UpArrow, false);
        Assert.True(body.angularVelocity.x < -7f);
        Assert.Equal(0.25f, renderer.material.GetFloat(Shader.PropertyToID("_MotionAmount")), 3);
        Input.SetKey(KeyCode.DownArrow, true);
        Host.Wait(2f);
        Assert.True(body.angularVelocity.x > 0f);
    }

    /// <summary>
    /// Get returns one cached material per shader name, marked DontSave and named "PostFX -
    /// Default". An unknown shader throws ArgumentException. After Dispose the material is
    /// destroyed and Get builds a new one.
    /// </summary>
    [Fact]
    public void J21_MaterialFactory_makes_one_material_per_shader_and_disposes_them()
    {
        World.Start();
        MaterialFactory factory = new MaterialFactory();
        Material material = factory.Get("Sprites/Default");
        Assert.Same(material, factory.Get("Sprites/Default"));
        Assert.Equal("PostFX - Default", material.name);
        Assert.Equal(HideFlags.DontSave, material.hideFlags);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));
        factory.Dispose();
        Host.Step(1);
        Assert.True(material == null);
        Assert.NotSame(material, factory.Get("Sprites/Default"));
    }

    /// <summary>
    /// AddNotNull skips null. Exclusive removes each entry found in the other list and ignores the
    /// 9 it lacks. Distinct returns a new list, while the original keeps its four entries.
    /// </summary>
    [Fact]
    public void J21_ArrayListExtension_adds_excludes_and_distincts()
    {
        ArrayList list = new ArrayList { 1, 2, 2, 3 };
        list.AddNotNull(null);
        list.AddNotNull(4);
        Assert.Equal(new object[] { 1, 2, 2, 3, 4 }, list.ToArray());
        list.Exclusive(new ArrayList { 3, 9 });
        Assert.Equal(new object[] { 1, 2, 2, 4 }, list.ToArray());
        Assert.Equal(new object[] { 1, 2, 4 }, list.Distinct().ToArray());
        Assert.Equal(4, list.Count);
    }

    /// <summary>
    /// The tooltip counter starts at 0 of 50. The countdown runs 3, 2 and is gone after 3.1 s.
    /// Added time shows a message for under 0.5 s, and game over shows for under 2.6 s.
    /// </summary>
    [Fact]
    public void J21_Tooltip_AutoDestroy_CountDown_and_GameOver_in_their_scenes()
    {
        World.Start();
        World.Do("scene Level");
        Assert.Equal("x 0 / 50", World.Text("TooltipRemain"));

        World.Do("scene Game");
        Assert.Equal("3", World.Text("Countdown"));
        Host.Wait(1f);
        Assert.Equal("2", World.Text("Countdown"));
        Host.Wait(2.1f);
        Assert.Null(World.Find("Countdown"));

        Host.Wait(3f);
        Game.instance.AddTime();
        Assert.NotNull(World.Find("TimeText"));
        Host.Wait(0.5f);
        Assert.Null(World.Find("TimeText"));

        Game.instance.SetState(enumState.END);
        Assert.Equal("GAME OVER", World.Text("GameOver"));
        Host.Wait(2.6f);
        Assert.Null(World.Find("GameOver"));
    }
}
