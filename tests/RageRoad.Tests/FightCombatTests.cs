/*
 * Tests fight mechanics: aiming, holding fire, shooting and reloading through the fight frame, and
 * hits from bullet collision events on wheels, car bodies, crew and helmets. FightWorld.Play
 * starts a stage with its frame, Game.Run advances the game by the given seconds, and Game.Send
 * raises events directly, so each hit's damage is chosen by the test. Two tests work on the logic
 * classes alone after a bare Game.Boot. The table figures in the comments, such as the pistol, car
 * 1 and actor 2, are what the expected counts are worked out from.
 */
using EvtaLio.Data;
using EvtaLio.Framework;
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.Fight;
using UnityEngine;
using Xunit;

namespace RageRoad.Tests
{
    public class FightCombatTests
    {
        [Fact]
        public void AimLocksOnTheEnemyAndHeldFireShootsTheClipFromTheMuzzleThenReloads()
        {
            var data = FightWorld.Play();
            var frame = Game.View<FightFrame>();
            Game.Run(1.5f);
            var enemy = data.EData.EnemyCars[0];
            // After 1.5 seconds the aim is on a transform inside the first enemy car, and the
            // frame's aim marker sits within 1 unit of that transform's position converted to
            // FairyGUI coordinates.
            Assert.Same(enemy, data.AimedTrans.GetComponentInParent<EnemyCar>());
            Assert.True(Vector3.Distance(data.AimedTrans.position.WorldToFairyguiPos(), frame.aim.position) < 1);

            int shots = 0;
            EventSys.Instance.AddHandler(LogicEvent.HeroCreateBullet, (p1, p2) => shots++);
            var gun = data.logicHero.Gun;
            // Pressing fire first puts the hero into PrepareFire; no bullet has left by 0.1
            // seconds, and one has by 0.3 seconds.
            frame.btnFire.onTouchBegin.Call();
            Game.Run(0.1f);
            Assert.Equal(ActorState.PrepareFire, data.logicHero.State);
            Assert.Equal(0, shots);
            Game.Run(0.2f);

            // Pistol (gun 1): 8 rounds 0.3 s apart, power 20, reload 1.2 s.
            Assert.Equal(1, shots);
            var bullet = Object.FindObjectOfType<Bullet>();
            // The bullet carries the pistol's power as damage and starts at the muzzle.
            Assert.Equal(20, bullet.Damage);
            Assert.Equal(data.Hero.Gun.Muzzle.position, bullet.transform.position);
            // Seven more rounds 0.3 seconds apart take 2.1 seconds, so the 8-round clip is empty
            // within this 2.5-second run; the gun then reloads and the hero hides.
            Game.Run(2.5f);
            Assert.Equal(8, shots);
            Assert.Equal(GunState.Reload, gun.State);
            Assert.Equal(ActorState.Hide, data.logicHero.State);
            // Releasing and pressing fire again during a reload leaves the hero hidden and adds a
            // comReload tip as the last child of panelTips.
            frame.btnFire.onTouchEnd.Call();
            frame.btnFire.onTouchBegin.Call();
            Game.Run(Game.Step);
            Assert.Equal(ActorState.Hide, data.logicHero.State);
            Assert.IsType<comReload>(frame.panelTips.GetChildAt(frame.panelTips.numChildren - 1));
            // 1.3 seconds covers the 1.2-second reload, which refills the clip to 8.
            Game.Run(1.3f);
            Assert.Equal(GunState.Normal, gun.State);
            Assert.Equal(8, gun.AmmoLeft);
            Assert.Equal(8, shots);
            // The reload tip, back in its pool once shown, serves the next reload.
            int tips = frame.panelTips.numChildren;
            Game.Send(ViewEvent.ShowReload);
            Assert.Equal(tips, frame.panelTips.numChildren);
        }

        [Fact]
        public void WheelBodyAndCrewHitsBreakTheCarsAndKillingAllWinsTheStage()
        {
            var data = FightWorld.Play();
            int rollovers = 0;
            EventSys.Instance.AddHandler(LogicEvent.StartFocusRollover, (p1, p2) => rollovers++);
            Game.Run(1.2f);
            var first = data.EData.EnemyCars[0];
            // Builds a bare Wheel with its own Animator and attaches it to the first car as its
            // left motor wheel, so the collision event has a wheel to hurt.
            var wheel = new GameObject().AddComponent<Wheel>();
            wheel.Car = first;
            wheel.WheelType = WheelType.LeftMotorWheel;
            wheel.Anim = wheel.gameObject.AddComponent<Animator>();

            // Car 1: 200 hp, and each wheel as much.
            Game.Send(LogicEvent.BulletCollideWithWheel, wheel, 150);
            // 150 of the wheel's 200 hp leaves the car whole; the next 50 reaches 200 and breaks
            // it.
            Assert.False(first.Controller.IsBroken());
            Game.Send(LogicEvent.BulletCollideWithWheel, wheel, 50);
            Assert.Equal(CarBrokenType.LeftMotorWheel, first.Controller.BrokenType);
            // Breaking the car through a wheel kills both of its crew, counts as one kill and
            // starts one rollover focus.
            Assert.Equal(2, first.DeadActors.Count);
            Assert.Equal(1, data.KilledCount);
            Assert.Equal(1, rollovers);

            // With no car left the next one comes without the create delta.
            Game.Run(0.5f);
            var second = Assert.Single(data.EData.EnemyCars);
            // 199 damage leaves the second car at 1 hp; the last point breaks it through its body.
            Game.Send(LogicEvent.BulletCollideWithCar, second, 199);
            Assert.False(second.Controller.IsBroken());
            Game.Send(LogicEvent.BulletCollideWithCar, second, 1);
            Assert.Equal(CarBrokenType.Body, second.Controller.BrokenType);

            // Then the stage's two normal cars; killing the driver kills the crew and breaks the car.
            for (int i = 0; i < 200 && data.Result != FightResult.Win; i++)
            {
                if (data.EData.Enemys.Count > 0)
                {
                    var car = data.EData.Enemys[0].Car;
                    var driver = car.Actors.Find(a => ((Enemy)a).IsCarDriver);
                    Game.Send(LogicEvent.BulletCollideWithActor, driver.GetComponent<ActorBody>(), 40);
                    // The driver's death has emptied the car's crew and broken the car through its
                    // actors.
                    Assert.Empty(car.Actors);
                    Assert.Equal(CarBrokenType.Actor, car.Controller.BrokenType);
                }
                Game.Run(Game.Step);
            }
            Assert.Equal(FightResult.Win, data.Result);
            Assert.Equal(2, data.KilledCount);
            Assert.Null(Game.View<FightFrame>());
            // The rollover count is still 1, so only the wheel break started a rollover focus.
            Assert.Equal(1, rollovers);
        }

        [Fact]
        public void GunKeepsItsRateAndReloadsRoundByRoundOverTheDifficultyScaledTime()
        {
            Game.Boot();
            int changes = 0;
            EventSys.Instance.AddHandler(LogicEvent.PlayerReloadChanged, (p1, p2) => changes++);
            // Pistol: 8 rounds 0.3 s apart; its 1.2 s reload doubled.
            var gun = new LogicHero(0, 1).Gun;
            // A difficulty of 2 doubles the 1.2-second reload to 2.4 seconds, which is 0.3 seconds
            // for each of the 8 rounds.
            gun.SetDifficuty(2);
            Assert.True(gun.Fire());
            // A second shot straight after the first is refused, since 0.3 seconds have not
            // passed.
            Assert.False(gun.Fire());
            for (int i = 1; i < 8; i++)
            {
                // 0.31 seconds is just over the 0.3-second gap, so each of the remaining seven
                // rounds fires.
                Game.Run(0.31f);
                Assert.True(gun.Fire());
            }
            Assert.Equal(GunState.Reload, gun.State);
            // 1.3 seconds into the 2.4-second reload, with 0.3 seconds per round, 4 rounds are
            // back, and firing is still refused.
            Game.Run(1.3f);
            gun.Update();
            Assert.False(gun.Fire());
            Assert.Equal(4, gun.ReloadedCount);
            // 2.5 seconds in all passes 2.4, so the gun is back to normal with all 8 rounds.
            Game.Run(1.2f);
            gun.Update();
            Assert.Equal(GunState.Normal, gun.State);
            Assert.Equal(8, gun.AmmoLeft);
            Assert.Equal(2, changes);
        }

        [Fact]
        public void HelmetTakesTheKillingHitOnceAndFallsOff()
        {
            var data = FightWorld.Play(2);
            LogicEnemy lEnemy = null;
            // Cars are broken with 1000 damage, one step at a time for up to 300 steps, until a
            // logic enemy with actor id 2 appears.
            for (int i = 0; i < 300 && (lEnemy = data.EData.LogicEnemys.Find(e => e.ActorId == 2)) == null; i++)
            {
                if (data.EData.EnemyCars.Count > 0)
                {
                    Game.Send(LogicEvent.BulletCollideWithCar, data.EData.EnemyCars[0], 1000);
                }
                Game.Run(Game.Step);
            }
            // Finds the scene enemy that matches the logic enemy by uid; the lookup assumes the
            // loop found one.
            var enemy = data.EData.Enemys.Find(e => e.Uid == lEnemy.uid);
            var helmet = enemy.GetComponentsInChildren<EnemyHelmet>()[0];
            var body = enemy.GetComponent<ActorBody>();

            // Actor 2: 60 hp and a helmet.
            Game.Send(LogicEvent.BulletCollideWithActor, body, 100);
            // 100 damage would kill a 60 hp actor, but the helmet takes the killing hit: the enemy
            // is left at 1 hp, stays in the car, and the helmet is unparented and falls under
            // gravity.
            Assert.Equal(1, lEnemy.Hp);
            Assert.Contains(enemy, enemy.Car.Actors);
            Assert.Null(helmet.transform.parent);
            Assert.True(helmet.Rb.useGravity);
            // With the helmet already gone, one more point of damage kills the enemy and removes
            // it from the enemy list.
            Game.Send(LogicEvent.BulletCollideWithActor, body, 1);
            Assert.Equal(ActorState.Dead, lEnemy.State);
            Assert.DoesNotContain(enemy, data.EData.Enemys);
        }

        [Fact]
        public void EnemyHpFallsByPowerWheelsHaveTheirOwnHpAndUnarmedCarsNeverFire()
        {
            Game.Boot();
            var bare = new LogicEnemy(EnemyActorTableData.Dic[1]);
            // 20 damage leaves actor 1 at half its hp, and a second 20 kills it, so it has 40 hp.
            Assert.Equal(0.5f, bare.BeHurt(20));
            bare.BeHurt(20);
            Assert.Equal(ActorState.Dead, bare.State);

            var truck = new LogicEnemyCar(2, 14);
            // 100 damage to a wheel returns 0.75 and leaves the truck's 400 hp untouched, so the
            // wheel has its own 400 hp and the result is the share it has left.
            Assert.Equal(0.75f, truck.WheelBeHurt(100, WheelType.RightFront));
            Assert.Equal(400, truck.Hp);
            truck.StartFire();
            Assert.Equal(ActorState.PrepareFire, truck.State);
            // 300 more on the same wheel brings it to 0, and that kills the whole truck.
            truck.WheelBeHurt(300, WheelType.RightFront);
            Assert.Equal(ActorState.Dead, truck.State);

            var car = new LogicEnemyCar(1, 0);
            car.StartFire();
            // A car built with 0 as its second argument does not prepare to fire and stays in
            // EnemyWait.
            Assert.Equal(ActorState.EnemyWait, car.State);
            car.BeHurt(250);
            // 250 damage against car 1's 200 hp stops the hp at 0 and kills the car.
            Assert.Equal(0, car.Hp);
            Assert.Equal(ActorState.Dead, car.State);
        }
    }
}
