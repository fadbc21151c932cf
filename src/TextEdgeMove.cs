/*
 * A label that rides the fill edge of its parent's filled Image bar and shows how much one upgrade
 * adds to a hero or gun stat. Awake caches the parent Image and rects, finds MenuController on
 * "GM", and builds five-entry tables. Each frame, Update places the label at the fill edge and
 * optionally hides it on an empty bar. It then writes "+N" from the table picked by ID, indexed by
 * the "currHero" pref or by the controller's currGunIndex minus one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TextEdgeMove : MonoBehaviour
{
    //-------------------
    // 0 - h atk
    // 1 - h atk speed
    // 2 - h dmg
    // 3 - h hp
    // 4 - h spd
    // 5 - h armor
    // 6 - g dmg
    // 7 - g ammo
    //-------------------
    public int ID;
    /// <summary>
    /// The parent's Image. The fill logic runs only when its type is Filled.
    /// </summary>
    private Image _image;
    private RectTransform _edgeRect;
    private RectTransform _imgRect;
    public bool HideWhenNotFilled;
    private MenuController control;

    /// <summary>
    /// Per-hero maximum stat values, one entry per hero index 0–4.
    /// </summary>
    private List<int> heroMaxAttack = new List<int>();
    private List<int> heroMaxAttackSpeed = new List<int>();
    private List<int> heroMaxDamage = new List<int>();
    private List<int> heroMaxHealth = new List<int>();
    private List<int> heroMaxSpeed = new List<int>();
    private List<int> heroMaxArmor = new List<int>();

    /// <summary>
    /// Per-hero upgrade steps shown as "+N". A "currHero" value outside 0–4 throws
    /// ArgumentOutOfRangeException in Update.
    /// </summary>
    private List<int> heroAttackIncrements = new List<int>();
    private List<int> heroAttackSpeedIncrements = new List<int>();
    private List<int> heroDamageIncrements = new List<int>();
    private List<int> heroHealthIncrements = new List<int>();
    private List<int> heroSpeedIncrements = new List<int>();
    private List<int> heroArmorIncrements = new List<int>();

    private List<int> gunMagSizes = new List<int>();

    /// <summary>
    /// Per-gun steps indexed by currGunIndex - 1, so currGunIndex must be 1–5.
    /// </summary>
    private List<int> gunDamageInrements = new List<int>();
    private List<int> gunAmmoInrements = new List<int>();

    /// <summary>
    /// Local units the label is pulled back from the fill edge, so it sits just inside the filled
    /// part.
    /// </summary>
    public float EdgeAnonymousMargin = 5.0f;

    void Update()
    {
        gameObject.SetActive(true);

        // A non-filled Image has no fill edge to follow, so the label's position and text stay as
        // they are.
        if (_image.type != Image.Type.Filled)
        {
            return;
        }

        // Only an exactly empty bar hides the text, and only when HideWhenNotFilled is set. Any
        // positive fill shows it again.
        if (_image.fillAmount == 0.0f && HideWhenNotFilled)
        {
            GetComponent<TextMeshProUGUI>().enabled = false;
        }
        else
        {
            GetComponent<TextMeshProUGUI>().enabled = true;
        }

        // Example: fillAmount 0.5, bar width 200 and margin 5 give x = 0.5 × 200 − 5 = 95. y is
        // always reset to 0.
        _edgeRect.localPosition =
            new Vector2(_image.fillAmount * _imgRect.rect.width - EdgeAnonymousMargin, 0.0f);

        // Each ID maps to one stat table, following the legend above. ID 1 shows a fixed "-0.2"
        // instead of a table value.
        if (ID == 0)
            gameObject.GetComponent<TextMeshProUGUI>().text = "+" + heroAttackIncrements[PlayerPrefs.GetInt("currHero")];
        else if (ID == 1)
            gameObject.GetComponent<TextMeshProUGUI>().text = "-0.2";
        else if (ID == 2)
            gameObject.GetComponent<TextMeshProUGUI>().text = "+" + heroDamageIncrements[PlayerPrefs.GetInt("currHero")];
        else if (ID == 3)
            gameObject.GetComponent<TextMeshProUGUI>().text = "+" + heroHealthIncrements[PlayerPrefs.GetInt("currHero")];
        else if (ID == 4)
                gameObject.GetComponent<TextMeshProUGUI>().text = "+" + heroSpeedIncrements[PlayerPrefs.GetInt("currHero")];
        else if (ID == 5)
                gameObject.GetComponent<TextMeshProUGUI>().text = "+" + heroArmorIncrements[PlayerPrefs.GetInt("currHero")];
        else if (ID == 6)
            gameObject.GetComponent<TextMeshProUGUI>().text = "+" + gunDamageInrements[control.currGunIndex - 1];
        else if (ID == 7)
            gameObject.GetComponent<TextMeshProUGUI>().text = "+" + gunAmmoInrements[control.currGunIndex - 1];
    }

    private void Start()
    {
    }

    void Awake()
    {
        
        control = GameObject.Find("GM").GetComponent<MenuController>();
        // The label must be a direct child of the bar. Without an Image on the parent, _image is
        // null and Update throws.
        _image = transform.parent.GetComponent<Image>();
        _imgRect = transform.parent.GetComponent<RectTransform>();
        _edgeRect = GetComponent<RectTransform>();

        //hero attack
        heroAttackIncrements.Add(4);
        // Entries follow hero index order. For example, hero 2 shows "+7" attack, "+2" damage,
        // "+60" health and "+6" armor.
        heroAttackIncrements.Add(3);
        heroAttackIncrements.Add(7);
        heroAttackIncrements.Add(6);
        heroAttackIncrements.Add(5);
        //speed
        heroAttackSpeedIncrements.Add(2);
        heroAttackSpeedIncrements.Add(2);
        heroAttackSpeedIncrements.Add(2);
        heroAttackSpeedIncrements.Add(2);
        heroAttackSpeedIncrements.Add(2);
        //damage
        heroDamageIncrements.Add(3);
        heroDamageIncrements.Add(4);
        heroDamageIncrements.Add(2);
        heroDamageIncrements.Add(4);
        heroDamageIncrements.Add(3);
        //hp
        heroHealthIncrements.Add(30);
        heroHealthIncrements.Add(30);
        heroHealthIncrements.Add(60);
        heroHealthIncrements.Add(20);
        heroHealthIncrements.Add(30);
        //speed
        heroSpeedIncrements.Add(50);
        heroSpeedIncrements.Add(50);
        heroSpeedIncrements.Add(50);
        heroSpeedIncrements.Add(50);
        heroSpeedIncrements.Add(50);
        //armor
        heroArmorIncrements.Add(3);
        heroArmorIncrements.Add(3);
        heroArmorIncrements.Add(6);
        heroArmorIncrements.Add(2);
        heroArmorIncrements.Add(2);



        //hero attack
        heroMaxAttack.Add(40);
        // Maximums use the same hero index order as the increment tables above.
        heroMaxAttack.Add(30);
        heroMaxAttack.Add(70);
        heroMaxAttack.Add(60);
        heroMaxAttack.Add(50);
        //speed
        heroMaxAttackSpeed.Add(20);
        heroMaxAttackSpeed.Add(20);
        heroMaxAttackSpeed.Add(20);
        heroMaxAttackSpeed.Add(20);
        heroMaxAttackSpeed.Add(20);
        //damage
        heroMaxDamage.Add(30);
        heroMaxDamage.Add(40);
        heroMaxDamage.Add(15);
        heroMaxDamage.Add(50);
        heroMaxDamage.Add(30);
        //hp
        heroMaxHealth.Add(250);
        heroMaxHealth.Add(250);
        heroMaxHealth.Add(400);
        heroMaxHealth.Add(200);
        heroMaxHealth.Add(250);
        //speed
        heroMaxSpeed.Add(500);
        heroMaxSpeed.Add(550);
        heroMaxSpeed.Add(500);
        heroMaxSpeed.Add(650);
        heroMaxSpeed.Add(600);
        //armor
        heroMaxArmor.Add(30);
        heroMaxArmor.Add(20);
        heroMaxArmor.Add(50);
        heroMaxArmor.Add(20);
        heroMaxArmor.Add(15);

        //magsizess
        gunMagSizes.Add(4);
        // Magazine sizes per gun, in the same order as the gun tables below.
        gunMagSizes.Add(4);
        gunMagSizes.Add(10);
        gunMagSizes.Add(6);
        gunMagSizes.Add(36);

        //GUN DAMAGE INCREA
        gunDamageInrements.Add(7);
        // Gun damage steps. For example, currGunIndex 1 reads index 0 and shows "+7".
        gunDamageInrements.Add(2);
        gunDamageInrements.Add(2);
        gunDamageInrements.Add(7);
        gunDamageInrements.Add(1);
        //GUN AMMMOMO INCREA
        gunAmmoInrements.Add(5);
        // Gun ammo steps. For example, currGunIndex 5 reads index 4 and shows "+18".
        gunAmmoInrements.Add(4);
        gunAmmoInrements.Add(10);
        gunAmmoInrements.Add(2);
        gunAmmoInrements.Add(18);
    }

}
