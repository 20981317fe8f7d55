/*
 * Per-fight containers for logical and visual enemies, enemy cars and enemy missiles, plus a queue
 * of follow-position indices. The constructor calls Reset, so a new instance starts with empty
 * lists and a full index queue.
 */
using System.Collections.Generic;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class EnemyData
    {
        public List<LogicEnemy> LogicEnemys;
        public List<Enemy> Enemys;

        public List<LogicEnemyCar> LogicEnemyCars;
        public List<EnemyCar> EnemyCars;

        public List<Missile> EnemyMissiles;

        public Queue<int> FollowPosIndex;

        public EnemyData()
        {
            Reset();
        }

        public void Reset()
        {
            // New lists are created rather than cleared, so code still holding the old lists keeps
            // their old contents.
            LogicEnemys = new List<LogicEnemy>();
            Enemys = new List<Enemy>();
            LogicEnemyCars = new List<LogicEnemyCar>();
            EnemyCars = new List<EnemyCar>();
            EnemyMissiles = new List<Missile>();

            FollowPosIndex = new Queue<int>();
            // Fills the queue with 0 to count-1 in order; for example, a count of 3 gives 0, 1, 2,
            // and zero or a negative count leaves it empty.
            int count = GameUtil.GetConstantInt(ConstantId.NormalEnemyCount);
            for (int i = 0; i < count; i++)
            {
                FollowPosIndex.Enqueue(i);
            }
        }
    }
}
