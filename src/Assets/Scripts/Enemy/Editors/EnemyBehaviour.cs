/*
 * Declares an empty enemy MonoBehaviour and a class that pairs a name with a Type, both null by
 * default.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Enemy.Editors
{
    public class EnemyBehaviour : MonoBehaviour
    {
    }

    public class PC2DEditorExtension
    {
        public string ExtName = null;
        public Type ExtType = null;
    }
}
