/*
 * Read-only description of an avatar part; the global using exposes this namespace everywhere.
 */
global using EvtaLio.Abstract;
using EvtaLio.RageRoad;

namespace EvtaLio.Abstract
{
    public interface IAvatarPart
    {
        int Rid { get; }
        string Model { get; }
        string Part { get; }
        string Icon { get; }
        HeroAvatarType Type { get; }
    }
}
