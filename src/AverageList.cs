/*
 * Keeps the ten most recent positions and returns the mean of the newest three, smoothing a moving
 * point.
 */
using System.Collections.Generic;
using UnityEngine;

public class AverageList {
    private const int LimitCount = 10;

    List<Vector3> _records;

    public AverageList() {
        _records = new List<Vector3>();
    }

    public void Add(Vector3 pos) {
        _records.Add(pos);
        if (_records.Count > LimitCount) {
            _records.RemoveAt(0);
        }
    }

    public Vector3 GetPos() {
        Vector3 pos_sum = Vector3.zero;
        // With fewer than three records the result is Vector3.zero; newest (0,0,0), (3,0,0),
        // (6,0,0) give (3,0,0).
        int count = 3;
        if (_records.Count >= count) {
            for (int i = 0; i < count; i++) {
                pos_sum += _records[_records.Count - i - 1];
            }
            pos_sum /= count;
        }
        return pos_sum;
    }
}
