// Stand-in for PathCreation's BezierPath: anchors with control points between them, joined by cubic Bezier segments.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathCreation
{
    public enum PathSpace
    {
        xyz
    }

    public class BezierPath
    {
        /// <summary>
        /// The stub has only Free and Aligned, Free being the default; PathCreation's ControlMode
        /// also has Mirrored and Automatic.
        /// </summary>
        public enum ControlMode
        {
            Free,
            Aligned
        }

        readonly List<Vector3> _points = new List<Vector3>();
        readonly bool _closed;

        public ControlMode ControlPointMode { get; set; }

        internal int NumSegments => _points.Count / 3;

        internal Vector3 this[int i] => _points[i % _points.Count];

        public BezierPath(IEnumerable<Transform> transforms, bool isClosed, PathSpace space) : this(transforms.Select(t => t.position), isClosed, space)
        {
        }

        public BezierPath(IEnumerable<Vector3> points, bool isClosed, PathSpace space)
        {
            List<Vector3> anchors = points.ToList();
            int n = anchors.Count;
            _closed = isClosed;
            for (int i = 0; i < n; i++)
            {
                Vector3 prev = anchors[i > 0 ? i - 1 : isClosed ? n - 1 : 0], next = anchors[i < n - 1 ? i + 1 : isClosed ? 0 : i];
                Vector3 dir = (next - prev).normalized;
                if (i > 0 || isClosed)
                {
                    _points.Add(anchors[i] - dir * Vector3.Distance(anchors[i], prev) / 3);
                }
                _points.Add(anchors[i]);
                if (i < n - 1 || isClosed)
                {
                    _points.Add(anchors[i] + dir * Vector3.Distance(anchors[i], next) / 3);
                }
            }
            if (isClosed)
            {
                _points.Add(_points[0]);
                _points.RemoveAt(0);
            }
        }

        public void SetPoint(int i, Vector3 point)
        {
            _points[i] = point;
            int c = _points.Count, anchor = i % 3 == 1 ? i - 1 : i + 1, other = 2 * anchor - i;
            if (ControlPointMode != ControlMode.Aligned || i % 3 == 0 || !_closed && (other < 0 || other >= c))
            {
                return;
            }
            anchor %= c;
            other = (other + c) % c;
            _points[other] = _points[anchor] + (_points[anchor] - point).normalized * Vector3.Distance(_points[anchor], _points[other]);
        }
    }
}
