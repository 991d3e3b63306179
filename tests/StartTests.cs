using System.Diagnostics;
using System.Linq;
using System.Reflection;
using dark.efijiPOIWikjek;
using GTAG_NotificationLib;
using HarmonyLib;
using Loading;
using ObveVex;
using ObveVex.UI;
using UnityEngine;
using Xunit;

public class StartTests : WorldTest
{
    static readonly MethodBase[] Patched =
    {
        typeof(GorillaLocomotion.Player).GetMethod("FixedUpdate", BindingFlags.Instance | BindingFlags.NonPublic),
        typeof(GorillaNot).GetMethod("OnPlayerEnteredRoom"),
        typeof(GorillaNot).GetMethod("OnPlayerLeftRoom"),
        typeof(GameObject).GetMethod("CreatePrimitive"),
    };

    static void AssertPatchedOnce()
    {
        foreach (MethodBase method in Patched)
            Assert.Single(Harmony.GetPatchInfo(method).Postfixes);
    }

    [Fact]
    public void ModLoaderStartPutsBothPluginsOnOneKeptObjectAndPatchesOnce()
    {
        World.Frames(1);
        GameObject loader = World.Find<MyPlugin>().gameObject;
        Assert.True(loader.kept);
        Assert.NotNull(loader.GetComponent<Plugin>());
        AssertPatchedOnce();
    }

    [Fact]
    public void InjectorLoadAddsPluginToOneNewKeptObjectOnce()
    {
        int before = Engine.Objects.Count();
        Loader.Load();
        GameObject made = Engine.Objects.Last();
        Assert.True(Loader.loaded);
        Assert.True(made.kept);
        Assert.NotNull(made.GetComponent<Plugin>());
        Loader.Load();
        Assert.Equal(before + 1, Engine.Objects.Count());
        AssertPatchedOnce();
    }

    [Fact]
    public void InjectedExampleBuildsTheMenuOnItsFirstTicks()
    {
        var start = new ProcessStartInfo("dotnet", $"\"{typeof(Host).Assembly.Location}\" --inject") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        using Process example = Process.Start(start);
        example.StandardInput.Write("frames 5\nscreen\n");
        example.StandardInput.Close();
        string screen = example.StandardOutput.ReadToEnd();
        example.WaitForExit();
        Assert.Equal("", example.StandardError.ReadToEnd());
        Assert.Contains("HUD:\n", screen);
        Assert.Contains("PhysicsToggle: off, shader GorillaTag/UberShader", screen);
    }

    [Fact]
    public void FirstTickBuildsOneMenuObjectAndEveryTickRunsMods()
    {
        World.Frames(3);
        Assert.Empty(Engine.Errors);
        GameObject menu = World.Find<Mods>().gameObject;
        Assert.True(menu.kept);
        Assert.NotNull(menu.GetComponent<Plugin>());
        Assert.NotNull(menu.GetComponent<WristMenu>());
        Assert.NotNull(menu.GetComponent<RigShit>());
        Assert.NotNull(menu.GetComponent<GhostPatch>());
        Assert.NotNull(menu.GetComponent<NotifiLib>());

        Material look = WristMenu.buttons["PhysicsToggle"].GetComponent<Renderer>().material;
        WristMenu.Toggle("PhysicsToggle");
        World.Frames(1);
        Assert.Equal(WristMenu.IsOn("PhysicsToggle") ? Color.green : Color.red, look.color);
        WristMenu.Toggle("PhysicsToggle");
        World.Frames(1);
        Assert.Equal(WristMenu.IsOn("PhysicsToggle") ? Color.green : Color.red, look.color);
    }
}
