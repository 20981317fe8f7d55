/*
 * Static math helpers: the direction from a point to the nearest point on a line, a process-wide
 * increasing counter, an order-scrambling list copy, and degree-radian conversion.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EvtaLio.Framework
{
    public class MathUtils
    {
        static int count = 0;

        public static Vector3 GetDirFromPointToLine(Vector3 point, Vector3 lineFrom, Vector3 lineTo)
        {
            Vector3 _direction = lineTo - lineFrom;
            Vector3 _point2Point = point - lineFrom;

            // Cosine of the angle times the offset length is the signed projection of the offset
            // onto the line. For point (0,1,0) on the line (0,0,0)->(2,0,0), this gives 0, so the
            // foot is the origin and the result is (0,-1,0).
            float _length = Mathf.Cos(Vector3.Angle(_direction, _point2Point) * Mathf.Deg2Rad) * _point2Point.magnitude;

            return (lineFrom + _direction.normalized * _length - point).normalized;
        }

        public static int NoneRepeatableNum()
        {
            // Returns 0, 1, 2 and so on across all callers, because the counter is static and
            // post-incremented.
            return count++;
        }

        //伪打乱
        public static List<T> RandomSort<T>(List<T> list)
        {
            List<T> _restList = new List<T>();

            foreach (var _item in list)
            {
                // Random.Range with int bounds excludes the upper bound, so Count + 1 lets each
                // item go anywhere, the end included.
                _restList.Insert(Random.Range(0, _restList.Count + 1), _item);
            }

            return _restList;
        }

        //角度转弧度
        public static float Angle2Radian(float angle)
        {
            return angle / 180.0f * Mathf.PI;
        }

        //弧度转角度
        public static float Radian2Angle(float radian)
        {
            return radian / Mathf.PI * 180;
        }
    }
}
