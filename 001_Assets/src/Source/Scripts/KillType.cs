// What hit or killed the player (onGameOver) and what an item hit (onItemHit); GA logs its name.
public enum KillType
{
    GrowPlantLeft,
    GrowPlantRight,
    Shield,
    SpitterProjectile,
    Spiker,
    Spitter,
    Spike,
    Mine,
    WindBlower,
    ObstaclePlant
}
