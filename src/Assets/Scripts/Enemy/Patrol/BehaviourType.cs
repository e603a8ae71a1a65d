namespace Assets.Scripts.Enemy.Patrol
{
    // What a patrolling enemy does once it has spotted the hero.
    public enum BehaviourType
    {
        Patrol,
        Beat,
        Shoot,
        HotDog
    }
}
