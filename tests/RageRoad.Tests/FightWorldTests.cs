/*
 * Builds a playable fight out of GameObjects made in code, then tests the fight start, enemy
 * waves, enemy fire and EnemyMgr on their own. FightWorld.Build boots the game and captures the
 * FightData carried by RefreshFightData. It fills that data with a stage, the player car and the
 * hero, and pre-fills PoolSys so that later CreateResource calls hand out these prepared
 * instances. Play then picks a stage, sends ClickPlay and ends the hero's jump-in state, which is
 * where most fight tests start. The EnemyMgr test skips the world and calls the manager directly
 * against a bare FightData.
 */
using System;
using System.Collections.Generic;
using EvtaLio.Abstract;
using EvtaLio.Framework;
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.Fight;
using PathCreation;
using UnityEngine;
using Xunit;

namespace RageRoad.Tests
{
    // The chapter scene and the car/actor/gun/bullet/avatar prefabs are engine content not written here. Build boots the
    // game and puts in place what they hold: a camera, a Stage with one ground, the player car with the hero in it (as
    // FightState.CreatePlayerCar fills FightData), the avatar models and pooled heroes, enemy cars, actors, guns, bullets,
    // effects and path creators.
    internal static class FightWorld
    {
        /// <summary>
        /// Order matters: the handler must be in place before PlayerReloadChanged is sent.
        /// Otherwise data stays null and the first assignment to it throws.
        /// </summary>
        public static FightData Build()
        {
            Game.Boot();
            FightData data = null;
            EventSys.Instance.AddHandler(ViewEvent.RefreshFightData, (p1, p2) => data = p1 as FightData);
            // Build relies on this event leading to RefreshFightData, whose first parameter is the
            // FightData the handler stores.
            Game.Send(LogicEvent.PlayerReloadChanged);

            // The MainCamera tag is what Unity's Camera.main looks up. The camera sits 10 ahead
            // and 5 up, turned 180° to look back along -z.
            var cam = new GameObject("Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(0, 5, 10);
            cam.transform.eulerAngles = new Vector3(0, 180, 0);
            var stage = new GameObject("Stage").AddComponent<Stage>();
            var ground = new GameObject("Ground").AddComponent<StageGround>();
            // The ground's target lies 100 ahead and 20 to the side; the start test checks that
            // the road path ends exactly there.
            ground.Target = At(ground.transform, new Vector3(20, 0, 100));
            stage.Grounds = new List<StageGround> { ground };

            var car = Car<PlayerCar>("PlayerCar");
            // Two follow points, 3 to each side and 6 behind the car. The fire test puts an enemy
            // car 5 behind the first of them.
            car.FollowPos = new List<Transform> { At(car.transform, new Vector3(-3, 0, -6)), At(car.transform, new Vector3(3, 0, -6)) };
            car.gameObject.SetActive(true);
            car.Init();
            car.SetPCreator(new GameObject("Path").AddComponent<PathCreator>());
            data.Stage = stage;
            data.HeroCar = car;
            data.logicHero = new LogicHero(0, RecordMgr.Instance.GetFightGunId());

            // Each Pool call makes its instances up front and parks them in PoolSys under the same
            // path the game later asks for.
            Pool("Prefabs/Items/PathCreator", 6, go => go.AddComponent<PathCreator>());
            foreach (string m in new[] { "A", "B" })
            {
                // Two enemy car models with four cars each. Each car's HP bar anchor is its own
                // root.
                Pool("Prefabs/Cars/EnemyCar_" + m, 4, go => Car<EnemyCar>(go).HpBarPos = go.transform);
            }
            foreach (string m in new[] { "A", "B", "C" })
            {
                // Three enemy actor models with eight each. Each gets its own collider as the head
                // collider.
                Pool("Prefabs/Actors/Enemy_" + m, 8, go => Actor<Enemy>(go).HeadColldier = go.AddComponent<Collider>());
            }
            foreach (string m in new[] { "EnemyPistol", "EnemyRifle", "Pistol", "Smg", "Rifle", "MachineGun" })
            {
                Pool("Prefabs/Guns/" + m, 8, go => Gun(go));
            }
            // The hero prefab (also the wardrobe's preview) and the avatar models: each part a mesh named as its table row says.
            Pool("Prefabs/Actors/Hero", 2, go =>
            {
                var h = Actor<Hero>(go);
                h.PrefabPath = "Prefabs/Actors/Hero";
                // Both extra animators share the one Animator, and each of the three avatar meshes
                // sits on its own child at the root.
                h.Anim2 = h.Anim3 = h.Anim;
                h.TurnCurve = new AnimationCurve();
                h.AvatarRoot = h.AvatarRoot2 = go.transform;
                h.AvatarHead = At(go.transform, Vector3.zero).gameObject.AddComponent<SkinnedMeshRenderer>();
                h.AvatarCloth = At(go.transform, Vector3.zero).gameObject.AddComponent<SkinnedMeshRenderer>();
                h.AvatarTrousers = At(go.transform, Vector3.zero).gameObject.AddComponent<SkinnedMeshRenderer>();
            });
            foreach (AvatarType t in Enum.GetValues(typeof(AvatarType)))
            {
                foreach (IAvatarPart p in GameUtil.GetAvatarDataArr(t))
                {
                    // The mesh is parented under the prefab that Resources.Load returns for the
                    // part's Model, and it is its own root bone.
                    var part = new GameObject(p.Part).AddComponent<SkinnedMeshRenderer>();
                    part.transform.parent = Resources.Load<GameObject>("Prefabs/Avatar/" + p.Model).transform;
                    part.rootBone = part.transform;
                }
            }
            // As FightState.CreatePlayerCar does.
            var hero = PoolSys.Instance.CreateResource("Prefabs/Actors/Hero").GetComponent<Hero>();
            // Taken after the Hero pool was filled, so CreateResource returns one of the two
            // prepared heroes. Init runs before the avatar and the seat are set.
            hero.Init();
            GameUtil.SetAvatar(hero, RecordMgr.Instance.AvatarData);
            car.FillActor(hero);
            // The gun model comes from the hero's logic gun, so it must name one of the six guns
            // pooled above. ResPath keeps the pool key it came from.
            string gunPath = "Prefabs/Guns/" + data.logicHero.Gun.Data.Model;
            hero.SetGun(PoolSys.Instance.CreateResource(gunPath).GetComponent<Gun>());
            hero.Gun.ResPath = gunPath;
            data.Hero = hero;
            Pool("Prefabs/EnemyHelmets/Helmet_A", 4, go =>
            {
                var h = go.AddComponent<EnemyHelmet>();
                h.Rb = go.AddComponent<Rigidbody>();
                h.Anim = go.AddComponent<Animator>();
            });
            // Explosion effects with a recycle time of 1.
            Pool("Prefabs/Effects/eff_bomb_small_02", 4, go => go.AddComponent<Effect>().RecycleTime = 1);
            Pool("Prefabs/Bullets/Bullet_Normal", 10, go =>
            {
                var b = go.AddComponent<Bullet>();
                b.Collider = go.AddComponent<Collider>();
                b.Rigidbody = go.AddComponent<Rigidbody>();
                b.Trail = go.AddComponent<TrailRenderer>();
                // A single key at (0, 1) makes the curve 1 at every time. Bullets fly for at most
                // 1 second.
                b.SpeedCurve = new AnimationCurve(new Keyframe(0, 1));
                b.MaxFlyTime = 1;
            });
            // One frame runs after the setup, before the data is handed back.
            Game.Run(Game.Step);
            return data;
        }

        // Play (a stage of the first chapter), then the end of the hero's jump-in animation state.
        public static FightData Play(int stageId = 1)
        {
            var data = Build();
            // The stage must be set before ClickPlay, which starts the fight on it.
            data.SetStageInfo(StageTableData.Dic[stageId]);
            Game.Send(InputEvent.ClickPlay);
            // After this state exit the car drives off at its InitSpeed, as the start test checks.
            new HeroJumpIn().OnStateExit(data.Hero.Anim, default, 0);
            return data;
        }

        /// <summary>
        /// Every instance is created before any is recycled. If each were recycled at once,
        /// CreateResource would hand the same object back each time and the pool would end up with
        /// one instance instead of count.
        /// </summary>
        static void Pool(string path, int count, Action<GameObject> build)
        {
            var made = new List<GameObject>();
            for (int i = 0; i < count; i++)
            {
                var go = PoolSys.Instance.CreateResource(path);
                // build runs on an inactive object, and the object is still inactive when it goes
                // back to the pool.
                go.SetActive(false);
                build(go);
                made.Add(go);
            }
            made.ForEach(go => PoolSys.Instance.Recycling(path, go));
        }

        /// <summary>
        /// Makes an empty child at a local offset; it serves as targets, follow points, seats and
        /// mesh holders.
        /// </summary>
        static Transform At(Transform parent, Vector3 local)
        {
            var t = new GameObject().transform;
            t.parent = parent;
            t.localPosition = local;
            return t;
        }

        /// <summary>
        /// The car starts inactive; the player car is activated by Build only after its follow
        /// points are set.
        /// </summary>
        static T Car<T>(string name) where T : Car
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return Car<T>(go);
        }

        /// <summary>
        /// A car with one rigidbody, tails and centre at its root, no wheels or parts, and three
        /// seats, of which the first is the driver's.
        /// </summary>
        static T Car<T>(GameObject go) where T : Car
        {
            var c = go.AddComponent<CarController>();
            c.Rb = go.AddComponent<Rigidbody>();
            c.TailLeft = c.TailRight = c.Center = go.transform;
            c.Wheels = new List<CarWheel>();
            c.Parts = new List<Rigidbody>();
            c.DistanceToSpeedCurve = c.DeltaSpeedToMotorCurve = new AnimationCurve();
            // Two keys on the line y = x, so the curve hands back the same angle: 30 gives 30.
            c.SteeringCurve = new AnimationCurve(new Keyframe(-180, -180), new Keyframe(180, 180));
            // 10 is the speed the start test expects along Vector3.forward after the jump-in.
            c.InitSpeed = 10;
            var car = go.AddComponent<T>();
            car.Controller = c;
            car.Seats = new List<CarSeat>();
            for (int i = 0; i < 3; i++)
            {
                var seat = At(go.transform, Vector3.zero).gameObject.AddComponent<CarSeat>();
                seat.isDriver = i == 0;
                car.Seats.Add(seat);
            }
            car.AimedPos = new List<Transform> { go.transform };
            car.BoomPos = go.transform;
            return car;
        }

        /// <summary>
        /// Aim, gun and helmet points are all the root. The ActorBody links back to the actor.
        /// </summary>
        static T Actor<T>(GameObject go) where T : Actor
        {
            var a = go.AddComponent<T>();
            a.Anim = go.AddComponent<Animator>();
            a.AimedPos = a.GunPos = a.HelmetPos = go.transform;
            a.RigidBodies = new List<Rigidbody>();
            var body = go.AddComponent<ActorBody>();
            body.Actor = a;
            return a;
        }

        /// <summary>
        /// The muzzle is the root, and the gun has its own rigidbody, collider, particle system and
        /// audio source.
        /// </summary>
        static Gun Gun(GameObject go)
        {
            var g = go.AddComponent<Gun>();
            g.Muzzle = go.transform;
            g.Rigidbody = go.AddComponent<Rigidbody>();
            g.Collider = go.AddComponent<Collider>();
            g.MuzzleEffect = go.AddComponent<ParticleSystem>();
            g.AudioSource = go.AddComponent<AudioSource>();
            g.AccuracyCurve = new AnimationCurve();
            return g;
        }
    }

    public class FightWorldTests
    {
        [Fact]
        public void PlayShowsTheFightSetsTheRoadPathAndJumpInEndStartsTheCar()
        {
            // Build without Play, so the state between ClickPlay and the end of the jump-in can be
            // checked.
            var data = FightWorld.Build();
            var car = data.HeroCar;

            Game.Send(InputEvent.ClickPlay);

            Assert.NotNull(Game.View<FightFrame>());
            Assert.InRange(data.StageInfo.Reward, 50, 80);
            VertexPath path = car.PCreator.path;
            // The path's point at its full length, with Stop at the end, is the ground target set
            // in Build.
            Assert.Equal(data.Stage.Grounds[0].Target.position, path.GetPointAtDistance(path.length, EndOfPathInstruction.Stop));
            // The car already steers toward the road before it moves.
            Assert.True(car.Controller.NowSteer > 0);

            new HeroJumpIn().OnStateExit(data.Hero.Anim, default, 0);

            Assert.Equal(ActorState.Hide, data.logicHero.State);
            Assert.Equal(Vector3.forward * car.Controller.InitSpeed, car.Controller.Rb.velocity);
            // Turned to the road's way, the car steers straight on.
            car.transform.rotation = Quaternion.LookRotation(path.GetDirection(path.GetClosestTimeOnPath(car.transform.position) + 0.1f, EndOfPathInstruction.Stop));
            // One frame after turning the car to the path direction, just ahead of its closest
            // point, is enough for the steering to settle near zero.
            Game.Run(Game.Step);
            Assert.InRange(car.Controller.NowSteer, -0.5f, 0.5f);
        }

        [Fact]
        public void FirstWaveComesAfterOneSecondAsOneCarPerStageEnemyRowAndATeachStageHoldsOneAtATime()
        {
            var data = FightWorld.Play();
            // 0.8 s is before the first wave; 0.4 s more takes it past one second.
            Game.Run(0.8f);
            Assert.Empty(data.EData.EnemyCars);

            Game.Run(0.4f);

            // Stage 1 teaches with StageEnemy 1: car 1, its two actors of type 1 (SeatCount -1 keeps the list).
            var car = Assert.Single(data.EData.EnemyCars);
            var lCar = Assert.Single(data.EData.LogicEnemyCars);
            Assert.Equal(200, lCar.Hp);
            // The car takes the first follow slot.
            Assert.Equal(0, lCar.FollowPosIndex);
            Assert.Equal(new[] { 1, 1 }, data.EData.LogicEnemys.ConvertAll(e => e.ActorId));
            Assert.Equal(2, car.Actors.Count);
            // The enemy car starts 30 behind the origin, on the -z side.
            Assert.Equal(-30f, car.transform.position.z);

            // Four more seconds still show one car, because the teaching stage holds a single car
            // at a time.
            Game.Run(4f);
            Assert.Single(data.EData.EnemyCars);
        }

        [Fact]
        public void ACarThatCatchesUpOpensFireWithItsCrewAtTheHeroCar()
        {
            var data = FightWorld.Play();
            int shots = 0;
            EventSys.Instance.AddHandler(LogicEvent.EnemyCreateBullet, (p1, p2) => shots++);
            Game.Run(1.2f);
            // Put 5 behind the first follow point, so the car counts as caught up at once.
            data.EData.EnemyCars[0].transform.position = data.HeroCar.FollowPos[0].position + Vector3.back * 5;

            // Actor 1 waits up to 2 s, aims 1 s, then its pistol (gun 11) fires every 0.5 s.
            Game.Run(3.6f);
            Assert.All(data.EData.LogicEnemys, e => Assert.Contains(e.State, new[] { ActorState.Fire, ActorState.Hide }));
            // With two actors firing, 3.6 s leaves at least 0.6 s of fire even after the longest
            // wait and aim.
            Assert.InRange(shots, 2, 10);
        }

        [Fact]
        public void EnemyMgrSpacesCarsByCreateDeltaCapsTheQueueAndReleasesWaitersOnDeath()
        {
            Game.Boot();
            var fd = new FightData();
            fd.SetStageInfo(StageTableData.Dic[2]);
            var mgr = new EnemyMgr();
            // Without ReStart there is nothing to hand out, and right after ReStart the first
            // spawn is not yet due.
            Assert.Equal(-1, mgr.GetNextEnemyInTime(fd));
            mgr.ReStart(fd);
            Assert.Equal(-1, mgr.GetNextEnemyInTime(fd));

            // Stage 2: StageEnemy 1, 2 and one random of them, all in the normal queue (2 at once), 3 s apart.
            Game.Run(1.05f);
            var ids = new List<int> { mgr.GetNextEnemyInTime(fd) };
            // Asked again at once, the manager gives -1: the next car is 3 s away.
            Assert.Equal(-1, mgr.GetNextEnemyInTime(fd));
            Game.Run(3.05f);
            ids.Add(mgr.GetNextEnemyInTime(fd));
            Game.Run(3.05f);
            // The third car is due but the queue already holds 2, so it waits. NowCreateIndex
            // still counts it as the third.
            Assert.Equal(-1, mgr.GetNextEnemyInTime(fd));
            Assert.Equal(3, mgr.NowCreateIndex);

            // A death frees a place, so the waiting car's id comes back from OnEnemyDied.
            ids.Add(mgr.OnEnemyDied(0, fd));
            Assert.Contains(1, ids);
            Assert.Contains(2, ids);
            // With no one left waiting, later deaths hand out -1, and the spawn time is reset to
            // -1.
            Assert.Equal(-1, mgr.OnEnemyDied(0, fd));
            Assert.Equal(-1, mgr.OnEnemyDied(0, fd));
            Assert.Equal(-1f, mgr.LastCreateEnemyTime);

            // Stage 2 has three enemies, so only the third kill makes IsAllEnemyDied true.
            mgr.AddKilled();
            mgr.AddKilled();
            Assert.False(mgr.IsAllEnemyDied());
            mgr.AddKilled();
            Assert.True(mgr.IsAllEnemyDied());
        }
    }
}
