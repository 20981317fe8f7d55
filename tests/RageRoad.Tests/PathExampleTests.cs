/*
 * Runs the path creation example components on a steady loop of 0.1 s frames. Followers move along
 * a path and handle its end, a placer lays copies along it, the generator builds a path through
 * waypoints, and the spawner pairs a path and a follower with each spawn point. Each test resets
 * EngineLoop first and builds its paths as straight Bezier lines along z, so the expected
 * positions follow from distance alone.
 */
using PathCreation;
using PathCreation.Examples;
using UnityEngine;
using Xunit;

namespace RageRoad.Tests
{
    public class PathExampleTests
    {
        /// <summary>
        /// Passes when the positions lie within 0.02 units; a failure message shows both vectors.
        /// </summary>
        internal static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.02f, $"{expected} != {actual}");

        /// <summary>
        /// A two-point open path along z, from one value to the other, in xyz space.
        /// </summary>
        static PathCreator Line(float from, float to)
        {
            var pc = new GameObject("Path").AddComponent<PathCreator>();
            pc.bezierPath = new BezierPath(new[] { new Vector3(0, 0, from), new Vector3(0, 0, to) }, false, PathSpace.xyz);
            return pc;
        }

        static PathFollower Follower(PathCreator pc, EndOfPathInstruction end)
        {
            var f = new GameObject("Follower").AddComponent<PathFollower>();
            f.pathCreator = pc;
            f.endOfPathInstruction = end;
            return f;
        }

        /// <summary>
        /// Steps whole 0.1 s frames, seconds × 10 rounded, so 1.5 s gives 15 frames.
        /// </summary>
        static void Run(float seconds)
        {
            for (int i = 0; i < (int)System.Math.Round(seconds * 10); i++)
            {
                EngineLoop.Frame(0.1f);
            }
        }

        [Fact]
        public void FollowersMoveBySpeedTimesTimeAndApplyTheirEndOfPathInstruction()
        {
            EngineLoop.Reset();
            PathCreator pc = Line(0, 10);
            // Three followers share one path and differ only in their end-of-path rule.
            PathFollower stop = Follower(pc, EndOfPathInstruction.Stop), loop = Follower(pc, EndOfPathInstruction.Loop), reverse = Follower(pc, EndOfPathInstruction.Reverse);

            Run(1);
            // One second at the follower's speed reaches z = 5, facing along the path.
            Near(new Vector3(0, 0, 5), stop.transform.position);
            Near(Vector3.forward, stop.transform.forward);

            // After 2.5 s in all, 12.5 units are covered on a 10-unit path. Stop holds at the end,
            // Loop wraps to 2.5, and Reverse turns back to 10 − 2.5 = 7.5.
            Run(1.5f);
            Near(new Vector3(0, 0, 10), stop.transform.position);
            Near(new Vector3(0, 0, 2.5f), loop.transform.position);
            Near(new Vector3(0, 0, 7.5f), reverse.transform.position);
        }

        [Fact]
        public void FollowerKeepsItsPlaceWhenThePathChanges()
        {
            EngineLoop.Reset();
            PathCreator pc = Line(0, 10);
            PathFollower f = Follower(pc, EndOfPathInstruction.Stop);
            Run(1);

            // The path now runs from z = −5 to 15, so distance 5 on it would be z = 0. The
            // follower instead keeps its place at z = 5, now distance 10, and moves on 0.5 to z =
            // 5.5.
            pc.bezierPath = new BezierPath(new[] { new Vector3(0, 0, -5), new Vector3(0, 0, 15) }, false, PathSpace.xyz);
            Run(0.1f);

            Near(new Vector3(0, 0, 5.5f), f.transform.position);
        }

        [Fact]
        public void PlacerRebuildsCopiesAtSpacingAndToolReportsItsDestruction()
        {
            EngineLoop.Reset();
            var placer = new GameObject("Placer").AddComponent<PathPlacer>();
            placer.pathCreator = Line(0, 10);
            placer.prefab = new GameObject("Post");
            placer.holder = new GameObject("Holder");
            // A stray child of the holder, which the rebuild must remove.
            new GameObject("Old").transform.parent = placer.holder.transform;

            placer.TriggerUpdate();
            // Running the update twice must not double the copies.
            placer.TriggerUpdate();

            Transform h = placer.holder.transform;
            // With a spacing of 3 on a 10-unit path, the copies sit at z = 0, 3, 6 and 9, each
            // facing along the path, and the stray child is gone.
            Assert.Equal(4, h.childCount);
            for (int i = 0; i < 4; i++)
            {
                Near(new Vector3(0, 0, 3 * i), h.GetChild(i).position);
                Near(Vector3.forward, h.GetChild(i).forward);
            }
            // Spacing is kept at 0.1 or more, so zero is raised to 0.1.
            placer.spacing = 0;
            placer.TriggerUpdate();
            Assert.Equal(0.1f, placer.spacing);

            bool told = false;
            placer.onDestroyed += () => told = true;
            // Unity destroys objects at the end of the frame, so one frame must pass before the
            // callback fires.
            Object.Destroy(placer);
            EngineLoop.Frame(0.1f);
            Assert.True(told);
        }

        [Fact]
        public void GeneratorBuildsOpenOrClosedPathThroughItsWaypoints()
        {
            EngineLoop.Reset();
            Vector3[] pts = { Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 0, 10) };
            Transform[] wps = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                wps[i] = new GameObject("Wp").transform;
                wps[i].position = pts[i];
            }
            var open = new GameObject("Open").AddComponent<PathCreator>().gameObject.AddComponent<GeneratePathExample>();
            open.waypoints = wps;
            open.closedLoop = false;
            // The closed generator's loop setting is left at its default, which the last check
            // shows closes the path.
            var closed = new GameObject("Closed").AddComponent<PathCreator>().gameObject.AddComponent<GeneratePathExample>();
            closed.waypoints = wps;
            // The paths are built in the first frame.
            EngineLoop.Frame(0.1f);

            VertexPath o = open.GetComponent<PathCreator>().path, c = closed.GetComponent<PathCreator>().path;
            Near(pts[0], o.GetPointAtDistance(0));
            Near(pts[2], o.GetPointAtDistance(o.length, EndOfPathInstruction.Stop));
            // The middle waypoint lies on the open path.
            Near(pts[1], o.GetPointAtDistance(o.GetClosestDistanceAlongPath(pts[1])));
            // On the closed path, the full length ends back at the first waypoint.
            Near(pts[0], c.GetPointAtDistance(c.length, EndOfPathInstruction.Stop));
        }

        [Fact]
        public void SpawnerGivesEachSpawnPointItsOwnPathAndFollower()
        {
            EngineLoop.Reset();
            var spawner = new GameObject("Spawner").AddComponent<PathSpawner>();
            spawner.pathPrefab = Line(0, 10);
            spawner.followerPrefab = new GameObject("Follower").AddComponent<PathFollower>();
            spawner.followerPrefab.endOfPathInstruction = EndOfPathInstruction.Stop;
            spawner.spawnPoints = new[] { new GameObject("A").transform, new GameObject("B").transform };
            spawner.spawnPoints[1].position = new Vector3(50, 0, 0);

            // At 2.1 s a follower has covered 10.5 units, so Stop holds each at its path's end, 10
            // units along z from its spawn point.
            Run(2.1f);

            var followers = new PathFollower[2];
            for (int i = 0; i < 2; i++)
            {
                // Find returns one match, and renaming that match keeps the next Find from
                // returning it again; the checks show the matches come in spawn-point order.
                followers[i] = GameObject.Find("Follower(Clone)").GetComponent<PathFollower>();
                followers[i].name = "F" + i;
                // Each path copy is a child of its spawn point.
                Assert.Same(spawner.spawnPoints[i], followers[i].pathCreator.transform.parent);
                Near(spawner.spawnPoints[i].position + new Vector3(0, 0, 10), followers[i].transform.position);
            }
            // Moving a spawn point moves its path, and the follower at the path's end, with it.
            spawner.spawnPoints[1].position = new Vector3(60, 0, 0);
            Run(0.1f);
            Near(new Vector3(60, 0, 10), followers[1].transform.position);
        }
    }
}
