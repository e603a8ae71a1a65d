using UnityEngine;

namespace Assets.Scripts.Player
{
    /// <summary>
    /// Точка, с которой начинает уровень перс
    /// </summary>
    public class StartPoint : MonoBehaviour
    {
        void Start()
        {
        }

        void Update()
        {
        }

        /// <summary>
        /// Создать героя
        /// </summary>
        /// <param name="player">Префаб героя <see cref="GameObject"/></param>
        /// <param name="board">Родительский объект <see cref="Transform"/></param>
        public void CreateHero(GameObject player, Transform board)
        {
            // The hero is created at this point's position with no rotation, under the given
            // board.
            var playerInstance = Instantiate(player, this.transform.position, Quaternion.identity);
            playerInstance.transform.SetParent(board);
            // Marks the point as taken so the same point is not used to spawn a hero twice.
            this.Used = true;
        }

        /// <summary>
        /// Используется ли <see cref="bool"/>
        /// </summary>
        public bool Used { get; set; }
    }
}
