/*
 * UI helpers that map world points to FairyGUI coordinates and format seconds. They also wire the
 * shared settings panel so its buttons send input events and mirror SettingData.
 */
using FairyGUI;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.Common;
using System;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public static class UIUtils
    {
        public static Vector3 WorldToFairyguiPos(this Vector3 worldPos)
        {
            // Without a main camera, the result is the origin.
            if (Camera.main == null)
            {
                return Vector2.zero;
            }

            Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
            // Unity screen y grows upward while FairyGUI y grows downward. With Screen.height
            // 1920, for example, y 1800 becomes 120.
            screenPos.y = Screen.height - screenPos.y;

            return GRoot.inst.GlobalToLocal(screenPos);
        }


        public static string Second2Str(float sec)
        {
            // Two decimals with an apostrophe as separator: 3.456 becomes "3'46".
            return sec.ToString("#0.00").Replace('.', '\'');
        }

        public static void InitPanelOptions(panelOptions options, SettingData setting)
        {
            options.btnMusic.onClick.Add(OnClickMusic);
            options.btnSound.onClick.Add(OnClickSound);
            options.btnVibro.onClick.Add(OnClickVibro);
            options.btnAim.onClick.Add(OnClickAim);
            options.btnMail.onClick.Add(OnClickMail);

            // The buttons are set from the current settings right after wiring.
            RefreshPaneOptions(options, setting);

        }

        public static void RefreshPaneOptions(panelOptions options, SettingData setting)
        {
            options.btnMusic.selected = setting.IsMusic;
            options.btnSound.selected = setting.IsSound; 
            options.btnVibro.selected = setting.IsVibrate;
            options.btnAim.selected = setting.IsAutoAim;
            string mailPageName = "hide";
            // This code always hides the mail section.
            options.ctlMail.SetSelectedPage(mailPageName);

        }

        private static void OnClickMail()
        {
            // Builds an HTML body with the device id, the app version and the config version,
            // followed by a line asking for the user's question.
            string br = "\n";
            string emailData = "<html><body>" + "用户ID:" + WJUtils.GetDeviceUID() + br + "版本号:" + Application.version + "(" + AbTest.confVersion + ")" +
                               br + br + "请在下方输入你的问题:" + "</body></html>";
            string subject = "公路大逃杀";
            WJUtils.SendEMail("support@mail.example", subject, emailData, "");
        }

        private static void OnClickMusic()
        {
            // Each settings click only sends its input event, with no payload.
            EventSys.Instance.SendEvent(InputEvent.SettingClickMusic, null, null);
        }
        private static void OnClickSound()
        {
            EventSys.Instance.SendEvent(InputEvent.SettingClickSound, null, null);
        }
        private static void OnClickVibro()
        {
            EventSys.Instance.SendEvent(InputEvent.SettingClickVibrate, null, null);
        }
        private static void OnClickAim()
        {
            EventSys.Instance.SendEvent(InputEvent.SettingClickAutoAim, null, null);
        }
    }
}
