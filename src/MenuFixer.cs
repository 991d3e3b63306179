/*
 * Static helpers that fetch an object's Renderer and its material, look up a shader by name and
 * assign it to a material; the class carries Harmony attributes that name
 * GameObject.CreatePrimitive.
 */
using HarmonyLib;
using UnityEngine;

[HarmonyPatch(typeof(GameObject))]
[HarmonyPatch("CreatePrimitive", MethodType.Normal)]
class MenuFixer : MonoBehaviour
{
    public static Renderer GetRenderer(GameObject target)
    {
        return target.GetComponent<Renderer>();
    }

    public static Material GetMaterial(Renderer target)
    {
        // Renderer.material gives this renderer its own material instance, so a shader set on it
        // leaves other objects that share the original untouched.
        return target.material;
    }

    public static Shader FindShader(string target)
    {
        return Shader.Find(target);
    }

    public static void ApplyShader(Material target, Shader source)
    {
        target.shader = source;
    }

    /// <summary>
    /// Gives each new primitive the game's shader, on that primitive's own material.
    /// </summary>
    public static void Postfix(GameObject __result)
    {
        ApplyShader(GetMaterial(GetRenderer(__result)), FindShader("GorillaTag/UberShader"));
    }
}
