/*
 * Runs the upgrade shop screen. Ten level buttons each pick an upgrade type, and the pick fills a
 * detail panel with a title, an icon prefab, four UpgradeEntry rows and a buy button priced by
 * UpgradeManager. Awake finds children by fixed names and wires callbacks, so the hierarchy must
 * contain those names. Selection stores _upgradeType, which the buy handler reads; after a
 * purchase the panel is rebuilt, particles play beside the row of the new level, and the "new"
 * label moves one frame later. FastStart can have more levels than the four rows, so a window
 * offset into its levels picks which ones the rows show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenUpgrades : MonoBehaviour 
{
    /// <summary>
    /// One prefab per level button, indexed by the button index, so it needs at least ten entries.
    /// </summary>
    public GameObject[] iconPrefabs;

    private Transform _tInfoContainer;
    private Transform _tIconParent;
    private UILabel _lblBaseInfo;
    private UILabel _lblUpgradeTitle;
    private UIButtonAdjustable _btnUpgrade;
    private UILabel _lblUpgradePrice;
    private UILabel _lblNew;
    /// <summary>
    /// The four rows show consecutive levels of the selected upgrade, starting at the offset
    /// computed in UpdateUpgradeDetails.
    /// </summary>
    private UpgradeEntry[] _upgradeEntries;

    private List<UIButtonAdjustable> _upgradeButtons;
    /// <summary>
    /// OnUpgradeSelected sets this to the button index plus one, so button i maps to upgrade type
    /// value i + 1; OnClickEvent reads it when buying.
    /// </summary>
    private UpgradeType _upgradeType;

	private ParticleSystem _psA;
    private ParticleSystem _psB;
    private Material _matParticleSystemA;
    private Material _matParticleSystemB;
	/// <summary>
	/// The render queue is applied to per-instance copies of the particle materials in Awake.
	/// </summary>
	public int particleRenderQueue = 3000;
	/// <summary>
	/// Buy effects are placed at this origin, moved up by _intervalBuyFx per row: origin (0,0),
	/// interval 1, row 2 gives (0,2).
	/// </summary>
	public Vector2 _originBuyFx = Vector2.zero;
	public float _intervalBuyFx = 1f; 

    private void Awake()
    {
        _tInfoContainer = transform.FindChild("InfoContainer");
        _tIconParent = _tInfoContainer.FindChild("IconParent");
        _lblBaseInfo = _tInfoContainer.FindChild("LblBaseInfo").GetComponent<UILabel>();
        _lblUpgradeTitle = _tInfoContainer.FindChild("LblUpgradeTitle").GetComponent<UILabel>();
        _btnUpgrade = _tInfoContainer.FindChild("BtnUpgrade").GetComponent<UIButtonAdjustable>();
        _lblUpgradePrice = _btnUpgrade.transform.GetComponentInChildren<UILabel>();
        _lblNew = transform.FindChild("LblNew").GetComponent<UILabel>();

        _upgradeEntries = new UpgradeEntry[4];
        for(int i = 0; i < 4; i++)
        {
            _upgradeEntries[i] = _tInfoContainer.FindChild("UpgradeEntry"+i).GetComponent<UpgradeEntry>();
        }

        _upgradeButtons = new List<UIButtonAdjustable>();
        // Buttons are named BtnLvl1 to BtnLvl10, so list index i holds the button whose name
        // number is i + 1.
        for(int i = 0; i < 10; i++)
        {
            UIButtonAdjustable button = transform.FindChild("BtnLvl" + (i + 1).ToString()).GetComponent<UIButtonAdjustable>();
            // A C# for loop shares one variable across iterations, so each lambda needs its own
            // copy; otherwise every button would report index 10.
            int index = i;
            button.onClickEvent += () => OnUpgradeSelected ( index );
            _upgradeButtons.Add( button );
        }

        _btnUpgrade.onClickEvent += OnClickEvent;

        // Particle renderqueue management
        ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
        // At least two particle systems must exist among the children; only the first two found
        // are used.
        _psA = ps[0];
        _psB = ps[1];
        // The shared material is copied so that changing its renderQueue leaves other users of the
        // shared material untouched.
        _matParticleSystemA = new Material(_psA.renderer.sharedMaterial);
        _matParticleSystemA.renderQueue = particleRenderQueue;
        _psA.renderer.material = _matParticleSystemA;
        _matParticleSystemB = new Material(_psB.renderer.sharedMaterial);
        _matParticleSystemB.renderQueue = particleRenderQueue;
        _psB.renderer.material = _matParticleSystemB;
    }

    private void OnClickEvent()
    {
        // This handler relies on a prior selection, because the buy button only becomes visible
        // through OnUpgradeSelected.
        Singleton<UpgradeManager>.inst.BuyUpgrade(_upgradeType);

        // Subtracting one from the type value turns it back into the button index.
        UIButtonAdjustable button = _upgradeButtons[(int)_upgradeType - 1];
        button.GetComponent<UpgradeButton>().UpdateState(false);
        button.SetState(UIButtonAdjustable.State.Selected);
        // The panel is rebuilt after the purchase, so it shows the new level, the next price and
        // the new anchor for the buy button.
        UpdateUpgradeDetails();

        int buyLevel = Singleton<UpgradeManager>.inst.GetUpgradeLevel(_upgradeType);
		#region Player_request: fast_start_2,3
        // Maps a FastStart level above 1 to the row that UpdateUpgradeDetails now shows it in.
        // With fastStartData.Length 8, level 6 (Length-2) maps to row 2, level 7 to row 3, and
        // levels 2 to 5 to row 1. This matches the window offset, which is min(4, level-1).
        if (_upgradeType == UpgradeType.FastStart && buyLevel > 1)
        {
            if (buyLevel == Singleton<UpgradeManager>.inst.fastStartData.Length - 2)
            {
                buyLevel = 2;
            }
            else if (buyLevel == Singleton<UpgradeManager>.inst.fastStartData.Length - 1)
            {
                buyLevel = 3;
            }
            else
            {
                buyLevel = 1;
            }
        }
		#endregion
		// buyLevel is now a row index (0-3), so the effect lines up with the row that flashes.
		Vector2 position = _originBuyFx + new Vector2(0, buyLevel*_intervalBuyFx);
		_psA.transform.localPosition = position;
        _psB.transform.localPosition = position;
        _psA.Play();
        _psB.Play();

        // buyLevel must lie between 0 and 3 here to index the four rows.
        _upgradeEntries[buyLevel].FlashUnlocked();
        // Waiting a frame lets the buttons settle their states before the "new" label is placed.
        StartCoroutine("NewLabelCR");
    }

    private void OnEnable()
    {
        // Each time the screen opens it returns to the base info, with the detail panel hidden.
        _lblBaseInfo.enabled = true;
        SetDetailInfoVisible (false);

        // Both coroutines wait one frame, which lets the level buttons run their own OnEnable
        // refresh first.
        StartCoroutine("NewLabelCR");
        StartCoroutine("UpgradeSelectCR");
    }

    private IEnumerator UpgradeSelectCR()
    {
        yield return null;
        // Selects the button for the current player level; level 0 leaves nothing selected. The
        // index reaches _upgradeButtons and iconPrefabs, so playerLevel must be at most 10 here.
        if(Singleton<SaveManager>.inst.playerLevel > 0)
        {
            OnUpgradeSelected(Singleton<SaveManager>.inst.playerLevel - 1);
        }
    }

    private IEnumerator NewLabelCR()
    {
        yield return null;
        UpdateNewLabel();
    }

    private void UpdateNewLabel()
    {
        // The label stays hidden when no button is new; when several are, it ends 55 units below
        // the last one found.
        _lblNew.enabled = false;
        foreach(UIButtonAdjustable button in _upgradeButtons)
        {
            if(button.GetComponent<UpgradeButton>().isNew)
            {
                _lblNew.transform.localPosition = button.transform.localPosition + new Vector3(0, -55, 0);
                _lblNew.enabled = true;
            }
        }
    }

    private void SetDetailInfoVisible(bool isVisible)
    {
        _tIconParent.gameObject.SetActive( isVisible );
        _lblUpgradeTitle.enabled = isVisible;
        foreach(UpgradeEntry e in _upgradeEntries)
        {
            e.gameObject.SetActive( isVisible );
        }
        // The buy button can be hidden again right away by UpdateUpgradeDetails when no purchase
        // is possible.
        _btnUpgrade.gameObject.SetActive( isVisible );
    }

    private void OnUpgradeSelected(int index)
    {
        // Afterwards only the chosen button is Selected; SetState is called only when a button's
        // state actually changes.
        for(int i = 0; i < 10; i++)
        {
            if(i != index)
            {
                if(_upgradeButtons[i].state == UIButtonAdjustable.State.Selected)
                {
                    _upgradeButtons[i].SetState( UIButtonAdjustable.State.Normal );
                }
                continue;
            }
            if(_upgradeButtons[i].state != UIButtonAdjustable.State.Selected)
            {
                _upgradeButtons[i].SetState( UIButtonAdjustable.State.Selected );
            }
        }
        _lblBaseInfo.enabled = false;
        SetDetailInfoVisible ( true );
        _upgradeType = (UpgradeType)(index + 1);

        _lblUpgradeTitle.text = Singleton<UpgradeManager>.inst.GetUpgradeTitle(_upgradeType);

        // Only one icon is kept: the existing first child is destroyed before the new prefab is
        // instantiated.
        Transform t = _tIconParent.childCount > 0 ? _tIconParent.GetChild(0) : null;
        if(t != null)
        {
            Destroy(t.gameObject);
        }
        t = ((GameObject)Instantiate(iconPrefabs[index])).transform;
        t.parent = _tIconParent;
        // Scale and position are reset after parenting, so the icon sits at the parent origin at
        // unit scale.
        t.localScale = Vector3.one;
        t.localPosition = Vector3.zero;

        UpdateUpgradeDetails();
    }

    private void UpdateUpgradeDetails()
    {
		#region Player_request: fast_start_2,3
        bool isFastStart = (_upgradeType == UpgradeType.FastStart);
        int currentLevel = Singleton<UpgradeManager>.inst.GetUpgradeLevel(_upgradeType);
        // Non-FastStart upgrades stop at level 3, which fills rows 0 to 3; FastStart stops at the
        // last index of fastStartData.
        int upgradeMax = isFastStart ? Singleton<UpgradeManager>.inst.fastStartData.Length - 1 : 3;
        int offset = 0;
        if (isFastStart && currentLevel > 1)
        {
            // Once above level 1, the current level sits in row 1, capped so the last row never
            // passes upgradeMax. With upgradeMax 7: level 3 shows levels 2-5, and level 7 shows
            // 4-7.
            offset = Mathf.Min(upgradeMax - 3, currentLevel - 1);
        }
		#endregion
        for(int i = 0; i < _upgradeEntries.Length; i++)
        {
            _upgradeEntries[i].Setup(_upgradeType, offset + i);
        }
		#region Player_request: fast_start_2,3
        // FastStart also hides the buy button when the next level is not available, even below the
        // maximum.
        bool isFastStartButtonDisabled = isFastStart && !Singleton<UpgradeManager>.inst.GetFastStartAvailable(currentLevel + 1);
        if (currentLevel >= upgradeMax || isFastStartButtonDisabled)
        {
            _btnUpgrade.gameObject.SetActive(false);
        }
		#endregion
		else
        {
            int cost = Singleton<UpgradeManager>.inst.GetUpgradeCost(_upgradeType);
            _lblUpgradePrice.text = cost.ToString();
            // The button takes the Attention state when the player's gummy count covers the cost,
            // and Disabled otherwise.
            bool isAffordable = (cost <= Singleton<SaveManager>.inst.gummy);
            if(isAffordable == false)
            {
                _btnUpgrade.SetState( UIButtonAdjustable.State.Disabled );
            }
            else
            {
                _btnUpgrade.SetState( UIButtonAdjustable.State.Attention );
            }
            // Anchors the button beside the row for the next level. Level 1 with offset 0 uses row
            // 2, and level 5 of FastStart with offset 4 uses row 2.
            _btnUpgrade.GetComponent<UIWidget>().SetAnchor( _upgradeEntries[currentLevel + 1 - offset].gameObject,155, 0, 105, 100);
        }
    }
}
