// Stand-in for PathCreation's VertexPath: the Bezier path sampled into vertices, queried by distance or time along it.
using System.Collections.Generic;
using UnityEngine;

namespace PathCreation
{
    public enum EndOfPathInstruction
    {
        Loop,
        Reverse,
        Stop
    }

    public class VertexPath
    {
        const float Spacing = 0.1f;
        readonly List<Vector3> _points = new List<Vector3>();
        readonly List<float> _distances = new List<float>();
        readonly Transform _transform;
        public readonly float length;

        public VertexPath(BezierPath bezierPath, Transform transform)
        {
            _transform = transform;
            _points.Add(bezierPath[0]);
            _distances.Add(0);
            for (int s = 0; s < bezierPath.NumSegments; s++)
            {
                Vector3 a = bezierPath[s * 3], b = bezierPath[s * 3 + 1], c = bezierPath[s * 3 + 2], d = bezierPath[s * 3 + 3];
                float net = Vector3.Distance(a, b) + Vector3.Distance(b, c) + Vector3.Distance(c, d);
                int steps = Mathf.Max(1, Mathf.CeilToInt((net + Vector3.Distance(a, d)) / 2 / Spacing));
                for (int i = 1; i <= steps; i++)
                {
                    float t = (float)i / steps, u = 1 - t;
                    Vector3 p = u * u * u * a + 3 * u * u * t * b + 3 * u * t * t * c + t * t * t * d;
                    length += Vector3.Distance(_points[_points.Count - 1], p);
                    _points.Add(p);
                    _distances.Add(length);
                }
            }
        }

        public Vector3 GetPointAtDistance(float dst, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            int i = Find(dst, endOfPathInstruction, out float t);
            return _transform.TransformPoint(_points[i] + (_points[Next(i)] - _points[i]) * t);
        }

        public Vector3 GetDirectionAtDistance(float dst, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            int i = Find(dst, endOfPathInstruction, out float t);
            // The direction is the chord of the sampled segment that holds dst, not a tangent
            // blended between neighbouring vertices as in PathCreation.
            return _transform.TransformDirection((_points[Next(i)] - _points[i]).normalized);
        }

        public Quaternion GetRotationAtDistance(float dst, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            // Up is always the transform's up here, while PathCreation's VertexPath orients by the
            // normals it computes along the path.
            return Quaternion.LookRotation(GetDirectionAtDistance(dst, endOfPathInstruction), _transform.up);
        }

        public Vector3 GetDirection(float t, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            return GetDirectionAtDistance(t * length, endOfPathInstruction);
        }

        public float GetClosestTimeOnPath(Vector3 worldPoint)
        {
            return length > 0 ? GetClosestDistanceAlongPath(worldPoint) / length : 0;
        }

        public float GetClosestDistanceAlongPath(Vector3 worldPoint)
        {
            Vector3 p = _transform.InverseTransformPoint(worldPoint);
            float best = float.MaxValue, result = 0;
            for (int i = 0; i < _points.Count - 1; i++)
            {
                Vector3 seg = _points[i + 1] - _points[i];
                float t = seg.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(p - _points[i], seg) / seg.sqrMagnitude) : 0;
                float sqr = (_points[i] + seg * t - p).sqrMagnitude;
                if (sqr < best)
                {
                    best = sqr;
                    result = _distances[i] + (_distances[i + 1] - _distances[i]) * t;
                }
            }
            return result;
        }

        int Next(int i)
        {
            return Mathf.Min(i + 1, _points.Count - 1);
        }

        int Find(float dst, EndOfPathInstruction endOfPathInstruction, out float t)
        {
            if (length <= 0)
            {
                dst = 0;
            }
            else if (endOfPathInstruction == EndOfPathInstruction.Loop)
            {
                dst = (dst % length + length) % length;
            }
            else if (endOfPathInstruction == EndOfPathInstruction.Reverse)
            {
                dst = (dst % (2 * length) + 2 * length) % (2 * length);
                dst = dst > length ? 2 * length - dst : dst;
            }
            else
            {
                dst = Mathf.Clamp(dst, 0, length);
            }
            int i = _distances.BinarySearch(dst);
            i = Mathf.Max(0, Mathf.Min(i < 0 ? ~i - 1 : i, _points.Count - 2));
            float seg = _distances.Count > 1 ? _distances[i + 1] - _distances[i] : 0;
            t = seg > 0 ? (dst - _distances[i]) / seg : 0;
            return i;
        }
    }
}
