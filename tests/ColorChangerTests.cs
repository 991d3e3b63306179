using ObveVex.Utilities;
using UnityEngine;
using Xunit;

public class ColorChangerTests : WorldTest
{
    static (ColorChanger changer, Material material) Changer(bool loop)
    {
        ColorChanger changer = GameObject.CreatePrimitive(PrimitiveType.Cube).AddComponent<ColorChanger>();
        changer.timeBased = true;
        changer.duration = 2;
        changer.loop = loop;
        changer.colors = new Gradient { colorKeys = new[] { new GradientColorKey(Color.black, 0), new GradientColorKey(Color.white, 1) } };
        World.Frames(1);
        return (changer, changer.GetComponent<Renderer>().material);
    }

    [Fact]
    public void SetsTheFixedColourOrTheGradientAtTheTimersProgress()
    {
        ColorChanger fixedColour = GameObject.CreatePrimitive(PrimitiveType.Cube).AddComponent<ColorChanger>();
        fixedColour.color = Color.red;
        World.Frames(1);
        Assert.Equal(Color.red, fixedColour.GetComponent<Renderer>().material.color);

        var (_, material) = Changer(false);
        World.Frames(50);
        Assert.InRange(material.color.r, 0.48f, 0.52f);
    }

    [Fact]
    public void OneShotTimerStopsAtTheEnd()
    {
        var (changer, material) = Changer(false);
        World.Frames(105);
        Assert.True(changer.complete);
        Assert.Equal(Color.white, material.color);
    }

    [Fact]
    public void LoopingTimerStartsAgain()
    {
        var (changer, material) = Changer(true);
        World.Frames(100);
        Assert.True(material.color.r > 0.98f);
        World.Frames(3);
        Assert.True(material.color.r < 0.05f);
        Assert.False(changer.complete);
    }
}
