// Stand-in for UnityEngine's Camera (plain engine stand-in): main camera lookup and the orthographic view.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        float? _aspect;
        public float aspect { get => _aspect ?? (float)Screen.width / Screen.height; set => _aspect = value; }

        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>
        /// This stub always treats the camera as orthographic and unrotated; Unity's camera also
        /// handles perspective projection and rotation.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3((position.x - p.x + w) / (2f * w), (position.y - p.y + h) / (2f * h), position.z - p.z);
        }
    }
}
