// Stand-in for Zenject's MonoInstaller and SceneContext (working injection): installs, injects the scene.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour
    {
        [Inject] protected DiContainer Container;

        public abstract void InstallBindings();
    }

    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        public DiContainer Container { get; private set; }

        void Awake()
        {
            Container = new DiContainer();
            Container.Bind<DiContainer>().FromInstance(Container);
            foreach (var installer in Installers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            // Every MonoBehaviour of the scene, active or not; prefabs are not in the scene.
            foreach (MonoBehaviour behaviour in Engine.FindObjects(typeof(MonoBehaviour), true))
                if (!(behaviour is MonoInstaller)) Container.Inject(behaviour);
        }
    }
}
