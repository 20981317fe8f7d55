/*
 * Audio, vibration and auto-aim toggles, all on by default, plus a static Label string.
 */
namespace EvtaLio.RageRoad
{
    public class SettingData_1_0_5
    {
        public static string Label = "SettingData_1";

        public bool IsMusic = true;
        public bool IsSound = true;
        public bool IsVibrate = true;
        public bool IsAutoAim = true;
    }
}
