using ObveVex.UI;
using UnityEngine;
using Xunit;

public class WristMenuTests : WorldTest
{
    static GorillaTagger Tagger => World.Host.Tagger;

    static bool Toggled => WristMenu.IsOn("PhysicsToggle");

    static void Touch(string by)
    {
        Tagger.lastPulse = null;
        Tagger.offlineVRRig.lastTap = null;
        World.Host.Run($"touch {by} PhysicsToggle");
    }

    [Fact]
    public void FingertipsPressTheButtonAndTheHandFeelsIt()
    {
        GameObject button = WristMenu.buttons["PhysicsToggle"];
        Assert.Equal(Tagger.leftHandTransform, button.transform.parent.parent);
        Assert.Equal(Tagger.leftHandTransform, DorvevikGUI.leftInteractor.transform.parent);
        Assert.Equal(Tagger.rightHandTransform, DorvevikGUI.rightInteractor.transform.parent);

        World.Frames(51);
        bool before = Toggled;
        Touch("left");
        Assert.NotEqual(before, Toggled);
        Assert.Equal((67, true, 0.2f), Tagger.offlineVRRig.lastTap);
        Assert.True(Tagger.lastPulse.Value.forLeftController);
        Assert.Equal(Toggled ? Color.green : Color.red, button.GetComponent<Renderer>().material.color);

        World.Frames(10);
        Touch("left");
        Assert.NotEqual(before, Toggled);
        Assert.Null(Tagger.offlineVRRig.lastTap);
        Assert.NotNull(Tagger.lastPulse);

        World.Frames(51);
        Touch("right");
        Assert.Equal(before, Toggled);
        Assert.False(Tagger.lastPulse.Value.forLeftController);
        Assert.Equal(Toggled ? Color.green : Color.red, button.GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void APressIsTakenOnlyAfterFiftyFrames()
    {
        World.Frames(51);
        bool before = Toggled;
        Touch("left");
        // Fifty frames after the press: ignored; the touch itself runs the fifty-first.
        World.Frames(49);
        Touch("right");
        Assert.NotEqual(before, Toggled);
        Touch("right");
        Assert.Equal(before, Toggled);
    }

    [Fact]
    public void GunLaserTogglesPhysicsAndOtherCollidersOnlyVibrate()
    {
        World.Frames(51);
        bool button = Toggled, physics = WristMenu.IsOn("Physics");
        Touch("laser");
        Assert.Equal(button, Toggled);
        Assert.NotEqual(physics, WristMenu.IsOn("Physics"));
        Assert.NotNull(Tagger.lastPulse);

        Tagger.lastPulse = null;
        Engine.Touch(new GameObject("Wall").AddComponent<Collider>(), WristMenu.buttons["PhysicsToggle"]);
        Assert.Equal(button, Toggled);
        Assert.NotEqual(physics, WristMenu.IsOn("Physics"));
        Assert.NotNull(Tagger.lastPulse);
        Assert.Null(Tagger.offlineVRRig.lastTap);
    }

    [Fact]
    public void EveryPrimitiveGetsTheGameShaderOnItsOwnMaterial()
    {
        Material cube = GameObject.CreatePrimitive(PrimitiveType.Cube).GetComponent<Renderer>().material;
        Material sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere).GetComponent<Renderer>().material;
        Assert.Equal("GorillaTag/UberShader", cube.shader.name);
        Assert.NotSame(cube, sphere);
        Assert.Equal("GorillaTag/UberShader", WristMenu.buttons["PhysicsToggle"].GetComponent<Renderer>().material.shader.name);
    }
}
