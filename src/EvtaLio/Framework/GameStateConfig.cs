/*
 * Declares GameStateConfig, a class with no members of its own.
 */
namespace EvtaLio.Framework
{
    public class GameStateConfig
    {
    }
}
