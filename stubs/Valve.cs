// Stand-in for the SteamVR plugin (Valve.VR): one empty type, so that the namespace the mod imports exists.
namespace Valve.VR
{
    public class SteamVR { }
}
