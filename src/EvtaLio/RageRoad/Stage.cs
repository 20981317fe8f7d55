/*
 * Scene component for an endless road built from a fixed ring of StageGround segments. InitStage
 * fills the current segment with decorations and bumps for the chapter and points the camera at
 * the car. Each StageCreateNextGround moves another segment one GroundSize ahead, refills it and
 * sends the car its new target. StageLeaveGround recycles the items of the segment left behind.
 * Handlers are added in Start and removed in OnDestroy.
 */
using System.Collections.Generic;
using EvtaLio.Framework;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class Stage : MonoBehaviour
    {
        public Transform GroundRoot;
        public CamFollow CamFollow;
        public List<StageGround> Grounds;
        public int GroundIndex;

        private ChapterTableData _info;

        public Transform BirthPos;

        void Start()
        {
            EventSys.Instance.AddHandler(LogicEvent.StageCreateNextGround, CreateNextGround);
            EventSys.Instance.AddHandler(LogicEvent.InitStage, OnInitStage);
            EventSys.Instance.AddHandler(LogicEvent.StageLeaveGround, OnLeaveGround);
            EventSys.Instance.AddHandler(LogicEvent.ResetPCarTarget, ResetPCarTarget);
        }

        void OnDestroy()
        {
            EventSys.Instance.RemoveHandler(LogicEvent.StageCreateNextGround, CreateNextGround);
            EventSys.Instance.RemoveHandler(LogicEvent.InitStage, OnInitStage);
            EventSys.Instance.RemoveHandler(LogicEvent.StageLeaveGround, OnLeaveGround);
            EventSys.Instance.RemoveHandler(LogicEvent.ResetPCarTarget, ResetPCarTarget);
        }

        void OnInitStage(object p1, object p2)
        {
            // p1 must be a ChapterTableData and p2 the car's Transform. _info must be set here
            // before any item is created, since GetDecorations and GetBumps read it.
            _info = p1 as ChapterTableData;
            Transform mainCar = p2 as Transform;

            // Hides the children under every placement point on all segments before any items are
            // placed.
            foreach (StageGround ground in Grounds)
            {
                ground.HideRandomPointChildren();
            }
            Prepare(_info);
            StageGround nowGround = Grounds[GroundIndex];
            List<Item> decorations = GetDecorations(nowGround.RandomPoints.Count);
            List<Item> bumps = GetBumps(nowGround.BumpPoints.Count);

            nowGround.Reset(decorations, bumps);

            CamFollow.SetMainCar(mainCar);
        }

        void ResetPCarTarget(object p1, object p2)
        {
            EventSys.Instance.SendEvent(LogicEvent.PlayerCarResetTarget, Grounds[GroundIndex].Target.position);
        }

        void Prepare(ChapterTableData info)
        {
            // Pools ten instances of each decoration prefab; bump prefabs are not prepared here.
            foreach (string dPath in info.Decorations)
            {
                PoolSys.Instance.Prepare(GameConstants.DecorationPath + dPath, 10);
            }
        }

        void Update()
        {
        }

        void CreateNextGround(object p1, object p2)
        {
            // The new position is one GroundSize ahead of the current segment along world forward.
            Vector3 nextPos = Grounds[GroundIndex].transform.position + Vector3.forward * Grounds[GroundIndex].GroundSize;
            // Steps the index backward around the ring; adding Count keeps the value non-negative.
            // With 3 segments, the index goes 0 → 2 → 1 → 0.
            GroundIndex = (GroundIndex + Grounds.Count - 1) % Grounds.Count;

            StageGround nextGround = Grounds[GroundIndex];
            nextGround.transform.position = nextPos;

            List<Item> decorations = GetDecorations(nextGround.RandomPoints.Count);
            List<Item> bumps = GetBumps(nextGround.BumpPoints.Count);

            nextGround.Reset(decorations, bumps);
            EventSys.Instance.SendEvent(LogicEvent.PlayerCarResetTarget, nextGround.Target.position);
        }

        private List<Item> GetDecorations(int count)
        {
            List<Item> decorations = new List<Item>();
            for (int i = 0; i < count; i++)
            {
                // Uniform pick, so the same decoration can appear at several points. Decorations
                // must not be empty.
                int index = Random.Range(0, _info.Decorations.Length);
                string resPath = GameConstants.DecorationPath + _info.Decorations[index];
                Item decoration = PoolSys.Instance.CreateResource(resPath).GetComponent<Item>();
                decoration.Init(resPath);
                decorations.Add(decoration);
            }
            return decorations;
        }

        private List<Item> GetBumps(int count)
        {
            List<Item> bumps = new List<Item>();
            for (int i = 0; i < count; i++)
            {
                int index = GetProbabilityIndex(_info.BumpProbabilities);
                string resPath = GameConstants.BumpPath + _info.Bumps[index];
                Item bump = PoolSys.Instance.CreateResource(resPath).GetComponent<Item>();
                bump.Init(resPath);
                bumps.Add(bump);
            }
            return bumps;
        }

        private int GetProbabilityIndex(double[] probabilities)
        {
            // Walks a running total of the weights until it reaches the random draw. For [0.5,
            // 0.3, 0.2] and a draw of 0.6: 0.5 < 0.6, then 0.8 ≥ 0.6, so 1 is returned.
            float rand = Random.Range(0f, 1f);
            float tmp = 0;
            for (int i = 0; i < probabilities.Length; i++)
            {
                tmp += (float)probabilities[i];
                if (tmp >= rand)
                {
                    return i;
                }
            }
            // Reached when the weights sum to less than the draw, so leftover probability goes to
            // the last entry.
            return probabilities.Length - 1;
        }

        void OnLeaveGround(object p1, object p2)
        {
            // p1 must be the StageGround that StageLeaveTrigger sends.
            StageGround ground = (StageGround)p1;
            ground.RecycleItems();
        }

    }
}
