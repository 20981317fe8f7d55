/*
 * The player's hero figure. It drives three animators in parallel, so every trigger, reset and
 * turn value reaches all of them. It tracks the avatar id and skinned mesh used for the head,
 * cloth and trousers, and switches between physics bodies and a display model. While shooting,
 * Update maps the shooting angle through TurnCurve into each animator's Turn value, and otherwise
 * holds it at the neutral 0.5. Init must run before any avatar lookup, because it builds both
 * dictionaries, seeding each slot with id 0 and its matching public renderer.
 */
using System.Collections.Generic;
using UnityEngine;
using EvtaLio.Framework;
using PathCreation;

namespace EvtaLio.RageRoad
{
    public class Hero : Actor
    {
        public SkinnedMeshRenderer AvatarHead;
        public SkinnedMeshRenderer AvatarCloth;
        public SkinnedMeshRenderer AvatarTrousers;

        /// <summary>
        /// Current avatar id per slot, read by IsAvatarId.
        /// </summary>
        Dictionary<AvatarType, int> _avatarIds;
        /// <summary>
        /// Current renderer per slot; SetAvatarId replaces it.
        /// </summary>
        Dictionary<AvatarType, SkinnedMeshRenderer> _avatarSMRs;

        public Animator Anim2;
        public Animator Anim3;

        public Transform AvatarRoot;
        public Transform AvatarRoot2;

        private bool _isInShoot;
        private float _shootAngle;
        public AnimationCurve TurnCurve;
        
        // Start is called before the first frame update
        void Start()
        {

        }

        public override void Init()
        {
            base.Init();
            _avatarIds = new Dictionary<AvatarType, int>();
            _avatarIds.Add(AvatarType.Head, 0);
            _avatarIds.Add(AvatarType.Cloth, 0);
            _avatarIds.Add(AvatarType.Trousers, 0);
            _avatarSMRs = new Dictionary<AvatarType, SkinnedMeshRenderer>();
            _avatarSMRs.Add(AvatarType.Head, AvatarHead);
            _avatarSMRs.Add(AvatarType.Cloth, AvatarCloth);
            _avatarSMRs.Add(AvatarType.Trousers, AvatarTrousers);
        }

        public void SetRot(float angle)
        {
            // Only stored here; Update reads it each frame while shooting.
            _shootAngle = angle;
        }

        // Update is called once per frame
        void Update()
        {
            if (_isInShoot)
            {
                var turn = TurnCurve.Evaluate(_shootAngle);
                Anim.SetFloat("Turn", turn);
                Anim2.SetFloat("Turn", turn);
                Anim3.SetFloat("Turn", turn);
            }
            else
            {
                Anim.SetFloat("Turn", 0.5f);
                Anim2.SetFloat("Turn", 0.5f);
                Anim3.SetFloat("Turn", 0.5f);
            }
        }

        protected override void SetAnimEnable(bool Enable)
        {
            base.SetAnimEnable(Enable);
            Anim2.enabled = Enable;
            Anim3.enabled = Enable;
        }

        public void JumpIn()
        {
            SetAnimTrigger("JumpIn");
        }

        public void JumpOut()
        {
            SetAnimTrigger("JumpOut");
        }

        public void StartShoot()
        {
            // Shooting cannot start during the JumpIn or JumpOut state on layer 0 of the main
            // animator; such a call is ignored and _isInShoot stays unchanged.
            if (!Anim.GetCurrentAnimatorStateInfo(0).IsName("JumpIn") &&
                !Anim.GetCurrentAnimatorStateInfo(0).IsName("JumpOut"))
            {
                // Clears any pending EndShoot so it cannot fire right after StartShoot and end the
                // shot at once.
                ResetAnimTrigger("EndShoot");
                SetAnimTrigger("StartShoot");
                _isInShoot = true;
            }
        }

        public void StopShoot()
        {
            SetAnimTrigger("EndShoot");
            _isInShoot = false;
        }

        public bool IsAvatarId(AvatarType aType, int avatarId)
        {
            // Compares with the id from SetAvatarId, or with 0 after Init.
            return _avatarIds[aType] == avatarId;
        }

        public override void Recycle()
        {
            base.Recycle();
        }

        private void SetAnimTrigger(string trigger)
        {
            Anim.SetTrigger(trigger);
            Anim2.SetTrigger(trigger);
            Anim3.SetTrigger(trigger);
        }

        private void ResetAnimTrigger(string trigger)
        {
            Anim.ResetTrigger(trigger);
            Anim2.ResetTrigger(trigger);
            Anim3.ResetTrigger(trigger);
        }

        public void AsModel(bool isShow)
        {
            // As a model, every rigid body is frozen, the avatar renderers stop casting and
            // receiving shadows, and the Avatar trigger plays. The reverse restores physics and
            // shadows but sets no trigger.
            if (isShow)
            {
                foreach (var rb in RigidBodies)
                {
                    rb.isKinematic = true;
                    rb.useGravity = false;
                }
                SetRenderShadow(AvatarHead, false);
                SetRenderShadow(AvatarCloth, false);
                SetRenderShadow(AvatarTrousers, false);
                SetAnimTrigger("Avatar");
            }
            else
            {
                foreach (var rb in RigidBodies)
                {
                    rb.isKinematic = false;
                    rb.useGravity = true;
                }
                SetRenderShadow(AvatarHead, true);
                SetRenderShadow(AvatarCloth, true);
                SetRenderShadow(AvatarTrousers, true);
            }
        }

        private void SetRenderShadow(Renderer r, bool isShadow)
        {
            r.receiveShadows = isShadow;
            r.shadowCastingMode = isShadow ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        public SkinnedMeshRenderer GetAvatarSMR(AvatarType at)
        {
            return _avatarSMRs[at];
        }

        public void SetAvatarId(AvatarType aType, int aId, SkinnedMeshRenderer smr)
        {
            // Indexer assignment adds or overwrites, so a slot can be set repeatedly.
            _avatarIds[aType] = aId;
            _avatarSMRs[aType] = smr;
        }

        public Transform GetAvatarRoot(HeroAvatarType type)
        {
            // Only types A and B have roots; any other value logs an error and returns null.
            switch (type)
            {
                case HeroAvatarType.A:
                    return AvatarRoot;
                case HeroAvatarType.B:
                    return AvatarRoot2;
                default:
                    Debug.LogError("Don't Support HeroAvatarType = " + type);
                    return null;
            }
        }
    }
}
