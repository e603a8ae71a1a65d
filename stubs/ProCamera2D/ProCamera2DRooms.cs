// Stand-in for ProCamera2D's ProCamera2DRooms and Room (working camera follow): entering a room confines the camera to it through the numeric boundaries.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class Room
    {
        public string ID;
        public Rect Dimensions;
        public float TransitionDuration = 1f;
    }

    [RequireComponent(typeof(ProCamera2DNumericBoundaries))]
    public class ProCamera2DRooms : MonoBehaviour
    {
        public List<Room> Rooms = new List<Room>();
        public int CurrentRoomIndex { get; private set; } = -1;

        ProCamera2DNumericBoundaries _nb;
        bool _useL, _useR, _useB, _useT;
        float _l, _r, _b, _t;
        Rect _from, _to;
        float _time, _duration;

        public void EnterRoom(int roomIndex, bool useTransition = true)
        {
            if (roomIndex < 0 || roomIndex >= Rooms.Count) { Debug.LogWarning("Can't find room with index: " + roomIndex); return; }
            if (roomIndex == CurrentRoomIndex) return;
            _nb = GetComponent<ProCamera2DNumericBoundaries>();
            if (CurrentRoomIndex < 0)
            {
                _useL = _nb.UseLeftBoundary; _useR = _nb.UseRightBoundary; _useB = _nb.UseBottomBoundary; _useT = _nb.UseTopBoundary;
                _l = _nb.LeftBoundary; _r = _nb.RightBoundary; _b = _nb.BottomBoundary; _t = _nb.TopBoundary;
            }
            CurrentRoomIndex = roomIndex;
            var cam = GetComponent<Camera>();
            float h = cam ? cam.orthographicSize : 0f, w = cam ? h * cam.aspect : 0f;
            var p = transform.position;
            _from = Rect.MinMaxRect(p.x - w, p.y - h, p.x + w, p.y + h);
            _to = Rooms[roomIndex].Dimensions;
            _duration = useTransition ? Rooms[roomIndex].TransitionDuration : 0f;
            _time = 0f;
            _nb.UseLeftBoundary = _nb.UseRightBoundary = _nb.UseBottomBoundary = _nb.UseTopBoundary = true;
            Apply();
        }

        public void ExitRoom()
        {
            if (CurrentRoomIndex < 0) return;
            CurrentRoomIndex = -1;
            _nb.UseLeftBoundary = _useL; _nb.UseRightBoundary = _useR; _nb.UseBottomBoundary = _useB; _nb.UseTopBoundary = _useT;
            _nb.LeftBoundary = _l; _nb.RightBoundary = _r; _nb.BottomBoundary = _b; _nb.TopBoundary = _t;
        }

        /// <summary>
        /// Rooms change only through EnterRoom and ExitRoom here, whereas ProCamera2DRooms can also
        /// enter the room its targets are in on its own when automatic room activation is on.
        /// </summary>
        void Update()
        {
            if (CurrentRoomIndex < 0 || _time >= _duration) return;
            _time += Time.deltaTime;
            Apply();
        }

        void Apply()
        {
            float k = _duration <= 0f ? 1f : Mathf.Clamp01(_time / _duration);
            _nb.LeftBoundary = Mathf.Lerp(_from.xMin, _to.xMin, k);
            _nb.RightBoundary = Mathf.Lerp(_from.xMax, _to.xMax, k);
            _nb.BottomBoundary = Mathf.Lerp(_from.yMin, _to.yMin, k);
            _nb.TopBoundary = Mathf.Lerp(_from.yMax, _to.yMax, k);
        }
    }
}
