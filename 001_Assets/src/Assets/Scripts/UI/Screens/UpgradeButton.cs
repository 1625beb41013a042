/*
 * Runs one upgrade level button. Awake sets up labels and sizes the icon, Start colours the button
 * by the parity of its type value, and select and deselect recolour the icon. UpdateState shows
 * the XP level needed while the upgrade is locked (negative level), or the bought level otherwise.
 * It flags isNew with Attention when the upgrade matches the player level and is unbought;
 * ScreenUpgrades reads isNew and calls UpdateState(false) after a purchase.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour 
{
    public UpgradeType upgradeType;

    private UIButtonAdjustable _btn;
    private UILabel _lblXpLvl;
    private UILabel _lblUpgradeLvl;
    private UI2DSprite _sprtIcon;

    public bool isNew { get; private set;}

    void Awake()
    {
        _btn = GetComponent<UIButtonAdjustable>();
        _lblXpLvl = transform.FindChild("LblXpLvl").GetComponent<UILabel>();
        _lblUpgradeLvl = transform.FindChild("LblUpgradeLvl").GetComponent<UILabel>();
        _sprtIcon = transform.FindChild("SprtIcon").GetComponent<UI2DSprite>();

        // The type's numeric value is shown as the XP level needed to unlock it.
        _lblXpLvl.text = ((int)upgradeType).ToString();
        _sprtIcon.sprite2D = Singleton<UpgradeManager>.inst.GetUpgradeIcon(upgradeType);
        _sprtIcon.MakePixelPerfect();
        // Fits the longer side to 60 and scales the other side by aspect ratio: a 120x80 icon
        // becomes 60x40.
        if(_sprtIcon.width > _sprtIcon.height)
        {
            _sprtIcon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            _sprtIcon.width = 60;
        }
        else
        {
            _sprtIcon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            _sprtIcon.height = 60;
        }

        _btn.onSelectEvent += OnSelectEvent;
        _btn.onDeselectEvent += OnDeselectEvent;
    }

    void Start()
    {
        int upgradeIndex = (int)upgradeType;
        // Even type values get the upgrade colours, odd ones the jelly colours.
        if(upgradeIndex % 2 == 0)
        {
            _btn.SetColors(Singleton<UIColorManager>.inst.GetColor(UIColor.BtnUpgrade), 
                            Singleton<UIColorManager>.inst.GetColor(UIColor.BtnUpgradeShadow),
                            Color.black, Color.black);
        }
        else
        {
            _btn.SetColors(Singleton<UIColorManager>.inst.GetColor(UIColor.BtnJelly), 
                            Singleton<UIColorManager>.inst.GetColor(UIColor.BtnJellyShadow), 
                            Color.black, Color.black);
        }
    }

    void OnSelectEvent()
    {
        _sprtIcon.color = Singleton<UIColorManager>.inst.GetColor(UIColor.UpgradeIconHighlight);
    }

    void OnDeselectEvent()
    {
        _sprtIcon.color = Singleton<UIColorManager>.inst.GetColor(UIColor.UpgradeIconRegular);
    }

    void OnEnable()
    {
        _sprtIcon.color = Singleton<UIColorManager>.inst.GetColor(UIColor.UpgradeIconRegular);
        UpdateState(true);
    }

    public void UpdateState(bool reset = false)
    {
        _lblXpLvl.enabled = false;
        _lblUpgradeLvl.enabled = false;
        isNew = false;
        int upgradeLevel = Singleton<UpgradeManager>.inst.GetUpgradeLevel(upgradeType);
        if(upgradeLevel < 0)
        {
            _lblXpLvl.enabled = true;
            _btn.SetState(UIButtonAdjustable.State.Disabled);
        }
        else
        {
            _lblUpgradeLvl.enabled = true;
            _lblUpgradeLvl.text = upgradeLevel.ToString();
            // Only OnEnable resets to Normal; a purchase passes false, so the state set by the
            // shop screen is kept.
            if(reset)
            {
                _btn.SetState(UIButtonAdjustable.State.Normal);
            }
            // Attention overrides Normal when this is the upgrade for the current player level and
            // it is still at level 0.
            if((int)upgradeType == Singleton<SaveManager>.inst.playerLevel &&
               upgradeLevel == 0)
            {
                _btn.SetState(UIButtonAdjustable.State.Attention);
                isNew = true;
            }
        }
    }

}
