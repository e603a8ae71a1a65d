using Assets.Scripts.Base;
using Assets.Scripts.Enemy.Bosses;
using Assets.Scripts.Enemy.Bosses.hellboss;
using Assets.Scripts.Enemy.DecisionMaking;
using Assets.Scripts.Enemy.Utils;
using Zenject;

namespace Assets.Scripts
{
    // The game's bindings for the [Inject] members of the enemies and bosses; the scene's
    // SceneContext runs it.
    public class GameInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IDistanceMeter>().To<Enemy.Bosses.DistanceMeter>().AsSingle();
            Container.Bind<IPlayerFinder>().To<PlayerFinder>().AsSingle();
            // Each enemy keeps its own state.
            Container.Bind<StateMachine<PatrolSpottedStates>>().AsTransient();
            // The hell boss's attacks are the plugins on its own object.
            Container.Bind<CallingMinionsAttack>().FromComponentSibling();
            Container.Bind<FistAttack>().FromComponentSibling();
            Container.Bind<Idle>().FromComponentSibling();
            Container.Bind<PalmAttack>().FromComponentSibling();
            Container.Bind<FireAttack>().FromComponentSibling();
            Container.Bind<WeakpointPlugin>().FromComponentSibling();
        }
    }
}
