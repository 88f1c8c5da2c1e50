/*
 * Drives a battle unit's overhead display: HP and MP sliders with text, level labels, a
 * four-element ring, a bobbing selection pointer, a skill-name banner and short-lived icons.
 * SetData is the main entry point. It classifies the role as own character, own pet or enemy, then
 * fills the levels, name and colors. It chains SetMaxHp before SetHp and SetMaxMp before SetMp,
 * because the text reads the stored maximum. Each stat goes to both a compact and a detailed
 * ("max") widget, and BattleManager's IsShowHPMPDetail picks which group is visible. Selection is
 * exclusive: SelectRole deselects BattleDataHolder.LastUnit and replaces it.
 */
using DG.Tweening;
using GameData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleUnitUI : EntityUIBase {
    public Slider hpSlider;
    public Slider mpSlider;
    public Slider enemeyHpSlider;
    public Slider maxhpSlider;
    public Slider maxmpSlider;
    public Slider maxenemeyHpSlider;
    public GameObject max1Obj;
    public GameObject max2Obj;
    public GameObject min1Obj;
    public GameObject min2Obj;
    public TextMeshProUGUI playerHp;
    public TextMeshProUGUI playerMp;
    public TextMeshProUGUI enemeyHp;
    public GameObject playerArea;
    public GameObject enemyArea;
    public TextMeshProUGUI m_Level1;
    public TextMeshProUGUI m_Level2;
    public TextMeshProUGUI m_maxLevel1;
    public TextMeshProUGUI m_maxLevel2;
    public Image PlayerFire;
    public Image PlayerLand;
    public Image PlayerWater;
    public Image PlayerWind;
    public Image EnemyFire;
    public Image EnemyLand;
    public Image EnemyWater;
    public Image EnemyWind;
    public Image maxPlayerFire;
    public Image maxPlayerLand;
    public Image maxPlayerWater;
    public Image maxPlayerWind;
    public Image maxEnemyFire;
    public Image maxEnemyLand;
    public Image maxEnemyWater;
    public Image maxEnemyWind;
    public TextMeshProUGUI Txt_Round;
    public Image battleIndeximg;
    [SerializeField]
    private Image SelectPointer;
    [SerializeField]
    private GameObject skillNameBack;
    [SerializeField]
    private TextMeshProUGUI skillNameText;
    public FrameItem FrameItem;
    public Slider LongPressAnimation;
    public Image PetMutation;
    private Tween m_SelectTween;
    /// <summary>
    /// Cached by SetMaxHp and used as the denominator of the "hp/max" text. It stays 0 until
    /// SetMaxHp has run.
    /// </summary>
    private int maxHpValue;
    private int maxMpValue;

    public bool hasRidePet { get; private set; } // 是否携带宠物
    public bool isPlayer { get; private set; } // 是否是主角自己
    public bool isPlayerPet { get; private set; } // 是否是玩家的宠物
    public bool isEmeny { get; private set; } // 是否是敌人

    public Color playerNameColor = new Color(0, 1f, 1f);
    public Color otherNameColor = Color.white;
    /// <summary>
    /// Also reused as the outline for red level-one names, whatever side the unit is on.
    /// </summary>
    private Color playerOutLineColor = new Color(0, 0, 0, 0.64705884f);
    private Color emenyNameColor = new Color(1, 0.9647059f, 0.6313726f);
    private Color emenyOutLineColor = new Color(0.62352943f, 0.5058824f,0.09411765f,1f);

    [HideInInspector]
    public bool HasSecondAction { get; set; }

    public  void ShowSkillName(string skill)
    {
        Image img = skillNameBack.transform.Find("bg").GetComponent<Image>();

        skillNameText.text = skill;

        // Tweens are killed before the reset, so a fade still running from an earlier call cannot
        // overwrite the restored white.
        img.DOKill();
        img.color = Color.white;
        
        skillNameBack.SetActive(true);
        CommonUtils.DelaySecondDoAction(1f, () => {
            img.DOColor(Color.clear, 0.5f);
            skillNameBack.SetActive(false);
        });
    }

    /// <summary>
    /// Writes the value to the compact and detailed sliders of both the player and enemy layouts. A
    /// Slider clamps to its maxValue, so SetMaxHp must come first. For example, SetMaxHp(500) and
    /// then SetHp(350, true) shows "350/500".
    /// </summary>
    public BattleUnitUI SetHp(int hp, bool isShowHp) {
        hpSlider.value = enemeyHpSlider.value = hp;
        maxhpSlider.value = maxenemeyHpSlider.value = hp;
        // The global detail setting swaps the max (detailed) and min (compact) groups on every
        // update.
        if (BattleManager.Instance.IsShowHPMPDetail) {
            max1Obj.SetActive(true);
            max2Obj.SetActive(true);
            min1Obj.SetActive(false);
            min2Obj.SetActive(false);
        } else {
            max1Obj.SetActive(false);
            max2Obj.SetActive(false);
            min1Obj.SetActive(true);
            min2Obj.SetActive(true);
        }

        if (isShowHp) {
            playerHp.text = enemeyHp.text = string.Format("{0}/{1}", hp, maxHpValue);
        } else
            playerHp.text = enemeyHp.text = "";
        return this;
    }

    public BattleUnitUI SetMaxHp(int maxHp) {
        hpSlider.maxValue = enemeyHpSlider.maxValue = maxHp;
        maxhpSlider.maxValue = maxenemeyHpSlider.maxValue = maxHp;
        maxHpValue = maxHp;
        return this;
    }

    /// <summary>
    /// Follows the same flow as SetHp, but only the player-side MP sliders exist. The text uses
    /// maxMpValue from SetMaxMp.
    /// </summary>
    public BattleUnitUI SetMp(int mp, bool isShowMp) {
        mpSlider.value = mp;
        maxmpSlider.value = mp;
        if (BattleManager.Instance.IsShowHPMPDetail) {
            max1Obj.SetActive(true);
            max2Obj.SetActive(true);
            min1Obj.SetActive(false);
            min2Obj.SetActive(false);
        } else {
            max1Obj.SetActive(false);
            max2Obj.SetActive(false);
            min1Obj.SetActive(true);
            min2Obj.SetActive(true);
        }

        if (isShowMp) {
            playerMp.text = string.Format("{0}/{1}", mp, maxMpValue);
        } else
            playerMp.text = "";
        return this;
    }
    public BattleUnitUI SetMaxMp(int maxMp) {
        mpSlider.maxValue = maxMp;
        maxmpSlider.maxValue = maxMp;
        maxMpValue = maxMp;
        return this;
    }

    /// <summary>
    /// Shows only the area that matches isEmeny, so call it after SetData has classified the role.
    /// Passing false hides both areas.
    /// </summary>
    public BattleUnitUI SetSliderEnabled(bool enabled) {
        playerArea.SetActive(enabled && !isEmeny);
        enemyArea.gameObject.SetActive(enabled && isEmeny);
        return this;
    }

    /// <summary>
    /// Builds a pie from filled images. Each value is a percentage turned into a fill fraction.
    /// Each later segment is rotated back by the degrees already used, so the segments sit end to
    /// end. Example: fire 30, land 0, water 50, wind 20 gives fire 0.3 (108°) and skips land. Water
    /// is rotated -108° and fills 0.5 (180°), and wind is rotated -288° and fills 0.2.
    /// </summary>
    public void SetPlayerAttr(int fire, int land, int water, int wind) {
        // All fills are reset first, so an element that is zero now does not keep its earlier
        // fill.
        maxPlayerFire.fillAmount = 0f;
        maxPlayerLand.fillAmount = 0f;
        maxPlayerWater.fillAmount = 0f;
        maxPlayerWind.fillAmount = 0f;
        PlayerFire.fillAmount = 0f;
        PlayerLand.fillAmount = 0f;
        PlayerWater.fillAmount = 0f;
        PlayerWind.fillAmount = 0f;

        float offset = 0f;
        if (fire > 0) {
            maxPlayerFire.fillAmount = PlayerFire.fillAmount = fire / 100f;
            offset += PlayerFire.fillAmount * 360;
        }

        if (land > 0) {
            maxPlayerLand.fillAmount = PlayerLand.fillAmount = land / 100f;
            maxPlayerLand.transform.localRotation = PlayerLand.transform.localRotation = Quaternion.Euler(0, 0, -offset);
            offset += PlayerLand.fillAmount * 360;
        }

        if (water > 0) {
            maxPlayerWater.fillAmount = PlayerWater.fillAmount = water / 100f;
            maxPlayerWater.transform.localRotation = PlayerWater.transform.localRotation = Quaternion.Euler(0, 0, -offset);
            offset += PlayerWater.fillAmount * 360;
        }
        if (wind > 0) {
            maxPlayerWind.fillAmount = PlayerWind.fillAmount = wind / 100f;
            maxPlayerWind.transform.localRotation = PlayerWind.transform.localRotation = Quaternion.Euler(0, 0, -offset);
        }
    }

    /// <summary>
    /// Uses the same segment layout as SetPlayerAttr on the enemy images. SetData calls both with
    /// the same values, so whichever area is visible shows the ring.
    /// </summary>
    public void SetEnemeyAttr(int fire, int land, int water, int wind)
    {
        EnemyFire.fillAmount = 0f;
        EnemyLand.fillAmount = 0f;
        EnemyWater.fillAmount = 0f;
        EnemyWind.fillAmount = 0f;
        maxEnemyFire.fillAmount = 0f;
        maxEnemyLand.fillAmount = 0f;
        maxEnemyWater.fillAmount = 0f;
        maxEnemyWind.fillAmount = 0f;


        float offset = 0f;
        if (fire > 0) {
            maxEnemyFire.fillAmount = EnemyFire.fillAmount = fire / 100f;
            offset += EnemyFire.fillAmount * 360;
        }
        if (land > 0) {
            maxEnemyLand.fillAmount = EnemyLand.fillAmount = land / 100f;
            maxEnemyLand.transform.localRotation = EnemyLand.transform.localRotation =Quaternion.Euler(0, 0, -offset);
            offset += EnemyLand.fillAmount * 360;
        }
        if (water > 0) {
            maxEnemyWater.fillAmount = EnemyWater.fillAmount = water / 100f;
            maxEnemyWater.transform.localRotation =EnemyWater.transform.localRotation = Quaternion.Euler(0, 0, -offset);
            offset += EnemyWater.fillAmount * 360;
        }
        if (wind > 0) {
            maxEnemyWind.fillAmount = EnemyWind.fillAmount = wind / 100f;
            maxEnemyWind.transform.localRotation = EnemyWind.transform.localRotation = Quaternion.Euler(0, 0, -offset);
        }
    }

    /// <summary>
    /// Shows battleIndeximg only when HasSecondAction is set. showBattleMore below hides it
    /// unconditionally.
    /// </summary>
    public void hideBattleMore() {
        if (HasSecondAction) {
            battleIndeximg.gameObject.SetActive(true);
        }
    }

    public void showBattleMore() {
        battleIndeximg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Selecting first deselects the previous LastUnit. In auto battle that unit is still cleared,
    /// but this one gets no pointer and does not become LastUnit.
    /// </summary>
    public void SelectRole(bool selected) {
        if (selected) {
            if (BattleDataHolder.LastUnit != null) {
                BattleDataHolder.LastUnit.SelectRole(false);
            }

            if (!BattleManager.Instance.IsAutoBattle) {
                BattleDataHolder.LastUnit = this;

                // 轮次
                PlayerData playerData = PlayerDataHolder.GetPlayerFromUid( BattleDataHolder.CurrentAccount);
                if (playerData != null) {
                    // The round text appears only when the current account has no battle pet
                    // (battlePetID -1). It reads "2" once the PlayerActionEnd flag is set,
                    // otherwise "1".
                    if (playerData.battlePetID == -1) 
                    {
                        if ( BattleManager.Instance.FightProcessFlag.HasFlag(FightProcessFlag.PlayerActionEnd))
                        {
                            Txt_Round.text = "2";
                        }
                        else
                        {
                            Txt_Round.text = "1";
                        }
                    }
                    else
                    {
                        Txt_Round.text = "";
                    }
                }
                else
                {
                    Txt_Round.text = "";
                }

                SelectPointer.gameObject.SetActive(true);
                // The pointer restarts at y 97.3 and loops endlessly to 90.2 and back, 0.8 s each
                // way. The tween is kept so that deselection and OnDestroy can kill it.
                SelectPointer.rectTransform.anchoredPosition = new Vector2(0f, 97.3f);
                m_SelectTween = SelectPointer.rectTransform.
                   DOAnchorPosY(90.2F, 0.8F).
                   SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
        } else {
            // Killing the endless tween before hiding stops it from running on an inactive
            // pointer.
            m_SelectTween?.Kill();
            m_SelectTween = null;
            SelectPointer.transform.localScale = Vector3.one;
            SelectPointer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// All three flags are cleared first, so reusing this UI for another role never keeps an old
    /// classification.
    /// </summary>
    public BattleUnitUI SetData(BattleRole role) {
        BattleRoleData roleData = role.RoleData;

        isPlayerPet = false;
        isPlayer = false;
        isEmeny = false;
        if (BattleDataHolder.battleModeFlag == BATTLE_TYPE.WATCH)
        {
            // In watch mode, player-side indices below 5 are characters and the other player-side
            // indices are pets. Every role on the other side is an enemy.
            if (role.Side == BattleSide.Player)
            {
                if (roleData.Char.Index < 5)
                    isPlayer = true;
                else
                    isPlayerPet = true;
            }
            else
            {
                isEmeny = true;
            }
        }
        else
        {
            string curr = "";
            // Otherwise each account's index in AccountIndexDic marks a character, and that index
            // plus 5 marks its pet. curr keeps the first key enumerated, which the half test uses
            // as the own account.
            foreach (var item in BattleRoleContainer.AccountIndexDic)
            {
                if (string.IsNullOrEmpty(curr)) curr = item.Key;

                if (item.Value == roleData.Char.Index)
                {
                    isPlayer = true;
                }
                else if (item.Value + 5 == roleData.Char.Index) // 偏移5格就是出战宠
                {
                    isPlayerPet = true;
                }
            }
            // Indices 0–9 and 10 and above form the two halves. If curr's index is below 10, roles
            // at 10 or above are enemies; otherwise roles below 10 are. For example, an own index
            // of 12 makes a role at index 3 an enemy. If no entry is found, currValue is 0.
            BattleRoleContainer.AccountIndexDic.TryGetValue(curr, out int currValue);
            if (currValue < 10)
            {
                //自己在前半场
                isEmeny = roleData.Char.Index >= 10;
            }
            else
            {
                isEmeny = roleData.Char.Index < 10;
            }

        }


        m_Level1.text = roleData.Char.Level.ToString ();
        m_Level2.text = roleData.Char.Level.ToString();
        m_maxLevel1.text = roleData.Char.Level.ToString();
        m_maxLevel2.text = roleData.Char.Level.ToString();
        SetName(roleData.Char.Name);
        // Maxima are set before current values, so clamping and the "x/max" text use this role's
        // maxima. The numbers are shown only for roles on the player's side.
        SetMaxHp(roleData.Char.MaxHp).SetHp(roleData.Char.Hp, BattleManager.Instance.IsPlayerSide(role.Side)).
            SetMaxMp(roleData.Char.MaxMp).SetMp(roleData.Char.Mp,  BattleManager.Instance.IsPlayerSide(role.Side));
            

        SetPlayerAttr(roleData.Char.Fire, roleData.Char.Earth, roleData.Char.Water, roleData.Char.Wind);
        SetEnemeyAttr(roleData.Char.Fire, roleData.Char.Earth, roleData.Char.Water, roleData.Char.Wind);

        //设置字体颜色
        if (isPlayer || isPlayerPet)
        {
            SetNameColor(playerNameColor, playerOutLineColor);
        }
        else if (isEmeny)
        {
            if (roleData.LevelOneFlag)
            {
                SetNameColor(Color.red, playerOutLineColor);
            }
            else
            {
                SetNameColor(emenyNameColor, emenyOutLineColor);
            }
        }
        else
        {
            if (roleData.LevelOneFlag)
            {
                SetNameColor(Color.red, playerOutLineColor);
            }
            else
            {
                SetNameColor(otherNameColor, playerOutLineColor);
            }
        }
        return this;
    }

    /// <summary>
    /// Spawns a simple entity at this UI's position plus the offset. With animated set, it rises
    /// 0.2 and returns (a two-loop relative yoyo). It is despawned after duration seconds either
    /// way.
    /// </summary>
    public BattleUnitUI GenerateIcon(uint mapSpriteID, bool animated = false, float duration = 0.6f, Vector3 offset = default) {
        var entityTransform = EntityFactory.CreateSimpleEntity(mapSpriteID, this.transform.position + offset);
        if (animated)
        {
            entityTransform.DOMoveY(0.2f, 0.167f).SetRelative().SetLoops(2, LoopType.Yoyo);
        }
        CommonUtils.DelaySecondDoAction(duration, delegate {
            EntityFactory.Despawn(entityTransform);
        });
        return this;
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        // Stops the endless selection tween so it does not outlive this object.
        if (m_SelectTween != null) {
            m_SelectTween.Kill();
            m_SelectTween = null;
        }
    }
}
