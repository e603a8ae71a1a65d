// Stand-in for ProCamera2D's ProCamera2DShake (working camera follow): Shake offsets (and rolls) the camera, decaying over the duration.
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    /// <summary>
    /// Only the parameter overload of Shake exists here; ProCamera2D's shake presets and constant
    /// shakes are absent.
    /// </summary>
    public class ProCamera2DShake : MonoBehaviour
    {
        internal static ProCamera2DShake _instance;
        public static ProCamera2DShake Instance { get { if (_instance == null) _instance = FindObjectOfType<ProCamera2DShake>(); return _instance; } }

        bool _shaking, _unscaled;
        float _duration, _elapsed, _stepTime, _nextStep, _randomness, _angle, _smoothness, _sign;
        Vector2 _strength;
        Vector3 _rotation, _pos, _posGoal, _rot, _rotGoal;

        void Awake() => _instance = this;

        public void Shake(float duration, Vector2 strength, int vibrato = 10, float randomness = 0.1f, float initialAngle = -1f,
            Vector3 rotation = default, float smoothness = 0.1f, bool ignoreTimeScale = false)
        {
            _shaking = true;
            _duration = duration;
            _elapsed = _nextStep = 0f;
            _stepTime = duration / Math.Max(1, vibrato);
            _strength = strength;
            _randomness = randomness;
            _angle = initialAngle < 0f ? Random.Range(0f, 360f) : initialAngle;
            _rotation = rotation;
            _smoothness = smoothness;
            _unscaled = ignoreTimeScale;
            _sign = 1f;
        }

        internal void Stop()
        {
            _shaking = false;
            _pos = _posGoal = _rot = _rotGoal = Vector3.zero;
        }

        internal void Step(out Vector3 offset, out Vector3 rotation)
        {
            float dt = _unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (_shaking)
            {
                _elapsed += dt;
                if (_elapsed >= _duration) { _shaking = false; _posGoal = _rotGoal = Vector3.zero; }
                else if (_elapsed >= _nextStep)
                {
                    _nextStep += _stepTime;
                    float decay = 1f - _elapsed / _duration, a = _angle * Mathf.Deg2Rad;
                    _posGoal = new Vector3(Mathf.Cos(a) * _strength.x, Mathf.Sin(a) * _strength.y, 0f) * decay;
                    _rotGoal = _rotation * (_sign * decay);
                    _sign = -_sign;
                    _angle += 180f + Random.Range(-1f, 1f) * _randomness * 180f;
                }
            }
            float k = _smoothness <= 0f ? 1f : Mathf.Clamp01(dt / _smoothness);
            _pos = Vector3.LerpUnclamped(_pos, _posGoal, k);
            _rot = Vector3.LerpUnclamped(_rot, _rotGoal, k);
            offset = _pos;
            rotation = _rot;
        }
    }
}
