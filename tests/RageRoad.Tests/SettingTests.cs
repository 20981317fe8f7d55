/*
 * Checks that the four settings toggles write RecordMgr.SettingData, show the saved state, survive
 * a reboot with freshData false, and control UI click sounds. Both the main settings frame and the
 * fight pause panel share the same toggles. Shown and Saved list the flags in the same order
 * (music, sound, vibrate, auto-aim), so their arrays compare directly.
 */
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.Common;
using EvtaLio.RageRoad.UI.Fight;
using EvtaLio.RageRoad.UI.MainMenu;
using UnityEngine;
using Xunit;

namespace RageRoad.Tests
{
    public class SettingTests
    {
        static panelOptions OpenSettings()
        {
            Game.Send(InputEvent.ClickSetting);
            // The settings frame exposes its panel under a base type, so it is cast to reach the
            // toggle buttons.
            return (panelOptions)Game.View<SettingFrame>().panelOptions;
        }

        static bool[] Shown(panelOptions p) => new[] { p.btnMusic.selected, p.btnSound.selected, p.btnVibro.selected, p.btnAim.selected };

        static bool[] Saved()
        {
            var s = RecordMgr.Instance.SettingData;
            return new[] { s.IsMusic, s.IsSound, s.IsVibrate, s.IsAutoAim };
        }

        [Fact]
        public void SettingTogglesAreSavedShownAndReadByTheNextStart()
        {
            Game.Boot();
            var p = OpenSettings();
            Assert.Equal(new[] { true, true, true, true }, Shown(p));

            // All four flags start true, so one click on each turns every flag off.
            Game.Click(p.btnMusic);
            Game.Click(p.btnSound);
            Game.Click(p.btnVibro);
            Game.Click(p.btnAim);
            Assert.Equal(new[] { false, false, false, false }, Saved());
            Assert.Equal(new[] { false, false, false, false }, Shown(p));
            Game.Click(p.btnClose);
            Assert.Null(Game.View<SettingFrame>());

            // Booting without fresh data reloads the saved record, so the toggles must come back
            // off.
            Game.Boot(freshData: false);
            Assert.Equal(new[] { false, false, false, false }, Saved());
            Assert.Equal(new[] { false, false, false, false }, Shown(OpenSettings()));
        }

        [Fact]
        public void SoundToggleMutesUiSoundAndPlaysAClickWhenTurnedBackOn()
        {
            Game.Boot();
            var p = OpenSettings();

            // Turning sound off plays no click; turning it back on logs the click sound.
            Assert.DoesNotContain("FairyGUI: sound", Game.Logged(() => Game.Click(p.btnSound)));
            Assert.Contains("FairyGUI: sound", Game.Logged(() => Game.Click(p.btnSound)));
            Game.Click(p.btnSound);
            Game.Boot(freshData: false);
            OpenSettings();
            // Sound is left off across a reboot, and a UI button sound request then stays silent.
            Assert.DoesNotContain("FairyGUI: sound", Game.Logged(() => Game.Send(LogicEvent.PlayUiButtonSound)));
        }

        [Fact]
        public void PausePanelTogglesTheSameSettingsAndOpensGmFromBothViews()
        {
            Game.Boot();
            var setting = OpenSettings();
            Game.Send(InputEvent.FightPause, true);
            var pause = Game.View<FightPauseFrame>();
            var p = (panelOptions)pause.panelOptions;

            // Toggling in the pause panel changes the same saved flag and the settings frame's
            // button.
            Game.Click(p.btnAim);
            Assert.False(RecordMgr.Instance.SettingData.IsAutoAim);
            Assert.False(setting.btnAim.selected);
            Game.Click(pause.btnGM);
            Game.Click(Game.View<GmFrame>().btnClose);
            Game.Click(p.btnClose);
            Assert.False(pause.visible);
            // After the pause panel closes, physics simulation is expected to be running.
            Assert.True(Physics.autoSimulation);

            Game.Click(Game.View<SettingFrame>().btnGM);
            Assert.NotNull(Game.View<GmFrame>());
        }
    }
}
