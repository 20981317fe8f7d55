/*
 * Two switches that turn off enemy or hero bullets, plus a static Label string.
 */
namespace EvtaLio.RageRoad
{
    public class GmData_1_0_5
    {
        public static string Label = "GmData";

        public bool DisableEnemyBullet;
        public bool DisableHeroBullet;
    }
}
