/// <summary>
/// What a pickup gives: ammo for guns 1 to 5, a medkit or a coin.
/// </summary>
public enum TypeOfCollectable
{
    ammo1,
    ammo2,
    ammo3,
    ammo4,
    ammo5,
    medkit,
    coin
}
