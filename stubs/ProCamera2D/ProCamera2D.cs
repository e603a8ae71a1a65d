// Stand-in for ProCamera2D's core component and CameraTarget (working camera follow): follows the average of its targets each LateUpdate.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
    }

    [RequireComponent(typeof(Camera))]
    public class ProCamera2D : MonoBehaviour
    {
        static ProCamera2D _instance;
        public static ProCamera2D Instance { get { if (_instance == null) _instance = FindObjectOfType<ProCamera2D>(); return _instance; } }

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public float HorizontalFollowSmoothness = 0.15f;
        public float VerticalFollowSmoothness = 0.15f;

        Camera _cam;
        float _startSize;
        Vector3 _shakePos, _shakeRot;

        [ModuleInitializer]
        internal static void Init() => EngineLoop.Resetting += () =>
        {
            _instance = null;
            ProCamera2DShake._instance = null;
            ProCamera2DTransitionsFX._instance = null;
        };

        void Awake()
        {
            _instance = this;
            _cam = GetComponent<Camera>();
            _startSize = _cam.orthographicSize;
        }

        float HalfH => _cam.orthographicSize;
        float HalfW => _cam.orthographicSize * _cam.aspect;

        /// <summary>
        /// Unlike ProCamera2D, this takes no influence, duration or offset arguments, so every
        /// target weighs the same in the average.
        /// </summary>
        public CameraTarget AddCameraTarget(Transform targetTransform)
        {
            var t = new CameraTarget { TargetTransform = targetTransform };
            CameraTargets.Add(t);
            return t;
        }

        public void RemoveAllCameraTargets() => CameraTargets.Clear();

        public void MoveCameraInstantlyToPosition(Vector2 cameraPos) =>
            transform.position = new Vector3(cameraPos.x, cameraPos.y, transform.position.z) + _shakePos;

        public void Reset(bool centerOnTargets = true, bool resetSize = true, bool resetExtensions = true)
        {
            if (resetSize) _cam.orthographicSize = _startSize;
            if (resetExtensions)
            {
                var shake = GetComponent<ProCamera2DShake>();
                if (shake) shake.Stop();
                var rooms = GetComponent<ProCamera2DRooms>();
                if (rooms) rooms.ExitRoom();
            }
            if (centerOnTargets && TargetsMid(out var mid))
            {
                var p = new Vector3(mid.x, mid.y, transform.position.z);
                transform.position = Limit(p) + _shakePos;
            }
        }

        bool TargetsMid(out Vector2 mid)
        {
            mid = Vector2.zero;
            int n = 0;
            foreach (var t in CameraTargets)
            {
                if (t.TargetTransform == null) continue;
                mid += (Vector2)t.TargetTransform.position;
                n++;
            }
            if (n > 0) mid /= n;
            return n > 0;
        }

        static float Follow(float from, float to, float smoothness, float dt) =>
            smoothness <= 0f ? to : from + (to - from) * (1f - Mathf.Exp(-dt / smoothness));

        Vector3 Limit(Vector3 to)
        {
            var num = GetComponent<ProCamera2DNumericBoundaries>();
            if (num && num.enabled) to = num.Limit(to, HalfW, HalfH);
            return to;
        }

        void LateUpdate()
        {
            float dt = Time.deltaTime;
            var pos = transform.position - _shakePos;
            var goal = pos;
            if (TargetsMid(out var mid))
            {
                goal.x = Follow(pos.x, mid.x, HorizontalFollowSmoothness, dt);
                goal.y = Follow(pos.y, mid.y, VerticalFollowSmoothness, dt);
            }
            goal = Limit(goal);
            var rot = transform.eulerAngles - _shakeRot;
            _shakePos = _shakeRot = Vector3.zero;
            var shake = GetComponent<ProCamera2DShake>();
            if (shake && shake.enabled) shake.Step(out _shakePos, out _shakeRot);
            transform.position = goal + _shakePos;
            if (_shakeRot != Vector3.zero || rot != transform.eulerAngles) transform.eulerAngles = rot + _shakeRot;
        }
    }
}
