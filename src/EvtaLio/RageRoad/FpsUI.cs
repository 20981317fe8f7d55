/*
 * Shows a frames-per-second readout, in debug builds only, averaging the frame count over each
 * updateInterval window.
 */
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class FpsUI : MonoBehaviour
    {
        public float updateInterval = 0.1f;

        private int frames = 0;

        private float fps;
        public GUIStyle fontStyle;
        private float timeDelta = 0.0f;

        // Use this for initialization
        private void Start()
        {
            timeDelta = 0.0f;
            frames = 0;
            // Disabling the component outside debug stops both Update and OnGUI.
            enabled = GameConstants.IsDebug;
        }

        private void OnGUI()
        {
            GUILayout.Label(" " + fps.ToString("f2"), fontStyle);
        }

        // Update is called once per frame
        private void Update()
        {
            ++frames;
            timeDelta += Time.deltaTime;
            if (timeDelta > updateInterval)
            {
                // The average over the window. For example, 7 frames in 0.116 seconds gives about
                // 60.34, shown with two decimals.
                fps = frames / timeDelta;
                frames = 0;
                timeDelta = 0.0f;
            }
        }
    }
}
