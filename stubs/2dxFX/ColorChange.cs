// Stand-in for 2dxFX's colour-change sprite effect (plain): keeps the hue shift, draws nothing.
using UnityEngine;

namespace _2dxFX
{
    public class _2dxFX_ColorChange : MonoBehaviour
    {
        public float _HueShift;
    }
}
