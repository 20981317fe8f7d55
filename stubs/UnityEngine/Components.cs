// Stand-in for UnityEngine's scene components: no physics, rendering or sound here, they keep what is set on them.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public class Renderer : Component
    {
        /// <summary>
        /// A plain shared field here, while Unity's renderer.material hands back a copy of the
        /// material for this renderer on first access.
        /// </summary>
        public Material material = new Material();
        public bool receiveShadows = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
    }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class WheelCollider : Collider
    {
        public float steerAngle, motorTorque, brakeTorque;
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            // Returns the collider's own transform pose, while Unity returns the simulated wheel's
            // pose after suspension and spin.
            pos = transform.position;
            quat = transform.rotation;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, useGravity = true;
        public float drag;
        public Vector3 position => transform.position;
        /// <summary>
        /// Both force methods are ignored and velocity never changes by itself, while a Unity
        /// rigidbody moves under force and gravity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        public static bool autoSimulation { get; set; } = true;
        /// <summary>
        /// Always false with a default hit here, while Unity casts the ray against the scene's
        /// colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            return false;
        }
    }

    public static class LayerMask
    {
        // No layer is named in this build (and Raycast has no physics), so a name gives no bit.
        public static int GetMask(params string[] layerNames) => 0;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size here, while Unity reports the current screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop._objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        float TanHalf => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = 2 * TanHalf * p.z;
            return new Vector3(0.5f + p.x / (h * Aspect), 0.5f + p.y / h, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float h = 2 * TanHalf;
            Vector3 d = new Vector3((pos.x / Screen.width - 0.5f) * h * Aspect, (pos.y / Screen.height - 0.5f) * h, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector3 anchoredPosition3D;
    }

    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value) { }
        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }
        /// <summary>
        /// Gives a default state whose IsName is always false, while Unity reports the state the
        /// layer is in.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => default;
    }

    public struct AnimatorStateInfo
    {
        public bool IsName(string name) => false;
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        /// <summary>
        /// Play and Stop make no sound here, while Unity plays and stops the clip.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float time)
        {
            // Keys are joined by straight lines here, while Unity's curve follows each key's
            // tangents, so values between keys can differ.
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            return keys[keys.Length - 1].value;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing here, while Unity vibrates the device on handheld platforms.
        /// </summary>
        public static void Vibrate() { }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
    }

    public static class GUILayout
    {
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
        public static void Label(string text) { }
        public static void Label(string text, GUIStyle style) { }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}
