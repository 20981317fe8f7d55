/*
 * Plain container of frame timing fields, with a 0.1 default update interval.
 */
namespace EvtaLio.Framework
{
    public class FpsData
    {
        public float timeDelta;

        public int frames;

        public float fps;

        public float updateInterval = 0.1f;
    }
}
