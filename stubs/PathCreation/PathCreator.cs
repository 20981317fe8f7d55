// Stand-in for PathCreation's PathCreator: holds a BezierPath and the VertexPath sampled from it in this object's space.
using System;
using UnityEngine;

namespace PathCreation
{
    public class PathCreator : MonoBehaviour
    {
        BezierPath _bezierPath = new BezierPath(new Vector3[2], false, PathSpace.xyz);
        VertexPath _path;

        public event Action pathUpdated;

        public BezierPath bezierPath
        {
            get { return _bezierPath; }
            set
            {
                _bezierPath = value;
                _path = null;
                pathUpdated?.Invoke();
            }
        }

        public VertexPath path => _path ??= new VertexPath(_bezierPath, transform);
    }
}
