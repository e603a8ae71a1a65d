using System;

// A sensor that tells a decision maker the enemy must not go on (a wall, fire, an abyss).
public interface IDangerIndicator
{
    bool IsInDanger { get; }

    // Raised when the sensor goes from safe to danger.
    event EventHandler OnDanger;
}
