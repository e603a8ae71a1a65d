/*
 * Declares an empty MonoBehaviour with no fields or behavior of its own.
 */
using UnityEngine;

namespace Enemy.Bosses.superman.Plugins
{
    public class EyesBlink : MonoBehaviour
    {
    }
}
