/*
 * Holds public static string constants whose values are short identifiers, grouped by topic:
 * missions, heroes, weapons, stats, menu labels, difficulties and results. Referring to a field
 * rather than a literal keeps each spelling in one place.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// A plain class, not a MonoBehaviour, so each value is read as LString.NAME with no instance or
/// scene object.
/// </summary>
public class LString
{
    /// <summary>
    /// The fields are static but neither const nor readonly, so any code can reassign one at
    /// runtime and every later reader sees the new value.
    /// </summary>
    public static string MISSION = "Mission";
    public static string RUNFORYOURLIFE="RunForYourLife";
    public static string PROTECTTHESTREET="ProtectTheStreet";
    public static string COLLECTCOINS="CollectCoins";
    public static string STAYALIVE="StayAlive";
    public static string KILLZOMBIEBOSS="KillZombieBoss";
    public static string MELEEDAMAGE="MeleeDamage";
    public static string ATTACKSPEED="AttackSpeed";
    public static string HERO2="Hero2";
    public static string HERO4="Hero4";
    public static string HERO5="Hero5";
    public static string HERO3="Hero3";
    public static string UNLOCK="Unlock";
    public static string PISTOL="Pistol";
    public static string SHOTGUN="Shotgun";
    public static string ASSAULTRIFLE="AssaultRifle";
    public static string SEMIAUTO="SemiAuto";
    public static string MINIGUN="Minigun";
    public static string DAMAGE="Damage";
    public static string MAXAMMO="MaxAmmo";
    public static string AMMO="Ammo";
    public static string WEAPONS="Weapons";
    public static string HEROES="Heroes";
    public static string ATTACK="Attack";
    public static string HEALTH="Health";
    public static string SPEED="Speed";
    public static string DEFENSE="Defense";
    public static string MISSION1="Mission1";
    public static string MISSION2="Mission2";
    public static string MISSION3="Mission3";
    public static string MISSION4="Mission4";
    public static string MISSION5="Mission5";
    public static string HERO1="Hero1";
    public static string EQUIP="Equip";
    public static string BUY="Buy";
    public static string UPGRADE="Upgrade";
    public static string MAXLEVEL="MaxLevel";
    public static string PURCHASE="Purchase";
    public static string LEVEL="Level";
    public static string GAMEMODE="GameMode";
    public static string PLAY="Play";
    public static string DIFFICULTY="Difficulty";
    public static string SETTINGS="Settings";
    public static string PAUSE="Pause";
    public static string DESC="Desc";
    /// <summary>
    /// These difficulty and result values are lowercase, unlike most others, so a case-sensitive
    /// comparison must use them exactly as written.
    /// </summary>
    public static string EASY="easy";
    public static string MEDIUM="medium";
    public static string HARD="hard";
    public static string LEVELCLEARED="levelCleared";
    public static string LEVELFAILED="levelFailed";
    public static string CONTINUE="continue";
    public static string LOADING="loading";






}
