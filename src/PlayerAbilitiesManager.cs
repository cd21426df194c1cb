/*
 * Runs the player's power-ups as PlayerAbility components added to a child holder object, tracked
 * in two parallel lists where index i holds a component and its ability type as an int. Init finds
 * the holder, clears state and subscribes to GameEventManager events; CleanUp undoes those
 * subscriptions, tears everything down and disables the manager. The randomizer coroutine shows a
 * slowing spin of weighted random picks, then maps the last pick to an ability and starts it.
 * Stock-item buttons come from shop data, and each touch spends one unit to start its ability if
 * that ability is not already running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerAbilitiesManager : MonoBehaviour {

    public GUISkin mySkin;

    //An holder GameObject that will contain all player abilities that are or will be activated
    private GameObject PlayerAbilitiesHolder = null;

    //A array of all active player abilities
    private List<PlayerAbility> active_abilities = null;

    //An array to track the types of all active abilities and analyse faster
    private List<int> active_abilities_types;

    /// <summary>
    /// True from the start of an AnimateRandomizer run through its final one second hold, and set
    /// back to false when the run finishes or DeactivateRandomizer stops it.
    /// </summary>
    private bool randomizer_flag = false;

    //Items probabilities for a random ability [Boost: 3, Revive: 3, Shield: 4, Multiplier: 3, Dolphin: 6, Magnet: 1, Shark: 7, Piranha: 6]
    private int[] randomizer_items_probabilities = new int[] {3, 3, 4, 3, 6, 1, 7, 6};
    /// <summary>
    /// Position 0 to 7 in the weight array from the last Generate_RandomizerItem call.
    /// DrawRandomizer's icon switch and AnimateRandomizer's ability switch both read it in that
    /// same order.
    /// </summary>
    private int randomizer_current_index = 0;
    /// <summary>
    /// The icon shown while the randomizer spins. DrawRandomizer replaces it at each step and
    /// ClearRandomizer destroys it and nulls the field.
    /// </summary>
    private UIButton randomizerButton;

    //Player Items group (Consumable) container
    List<UIButton> stockItemBtns = new List<UIButton>();
    /// <summary>
    /// Kept in step with stockItemBtns: every stock-item draw adds one button and its count label
    /// together, so ClearStockItems can destroy both at the same index.
    /// </summary>
    List<UITextInstance> stockItemTxts = new List<UITextInstance>();

    /// <summary>
    /// Controller
    /// </summary>
    public bool IsAbilityActive(PlayerAbility.Abilities type) 
    {
        // Requires Reset to have created the list, which Init does. A tracked ability whose
        // component is disabled counts as inactive here, even though it stays in the lists until
        // deactivated or reset.
        foreach(PlayerAbility ability in active_abilities) 
        {
            if(ability.Type == type && ability.enabled == true)
			{
                return true;
			}
        }

        return false;
    }

    public void ActivateAbility(PlayerAbility.Abilities type)
    {
        // An ability that is already tracked, even one that has disabled itself, is restarted
        // rather than added again, so each type appears at most once in the lists.
        if (active_abilities_types.IndexOf((int)type) > -1)
        {
            ReactivateAbility(type);
        }
        else
        {
            // The component goes on the shared holder, not on this object, so DeactivateAbility
            // and Reset can Destroy just that component.
            PlayerAbility ability = PlayerAbilitiesHolder.AddComponent<PlayerAbility>();
            ability.SetType(type);
            ability.OnActivate();

            active_abilities.Add(ability);
            active_abilities_types.Add((int)type);
        }
    }

    /// <summary>
    /// If the type is already tracked, the existing component takes the new prefab and is restarted
    /// in place. Otherwise a new component is built like in ActivateAbility.
    /// </summary>
    public void ActivateAbilityWithPrefab(PlayerAbility.Abilities type, GameObject prefab)
    {
        int index = active_abilities_types.IndexOf((int)type);
        if (index > -1)
        {          
            PlayerAbility ability = active_abilities[index];
            ability.SetPrefab(prefab);
            ability.OnActivate();
        }
        else
        {
            PlayerAbility ability = PlayerAbilitiesHolder.AddComponent<PlayerAbility>();
            ability.SetType(type);
            ability.SetPrefab(prefab);
            ability.OnActivate();

            // A new component that disabled itself during OnActivate is left out of both lists.
            // Later lookups for this type then find nothing, and the next call adds a fresh
            // component.
            if (ability.enabled == false) return;

            active_abilities.Add(ability);
            active_abilities_types.Add((int)type);
        }
    }

    /// <summary>
    /// Restarts a tracked ability without creating a new component. Returns false and does nothing
    /// if the type is not tracked.
    /// </summary>
    public bool ReactivateAbility(PlayerAbility.Abilities type) 
    {
        int index = active_abilities_types.IndexOf((int)type);
        if (index > -1)
        {
            PlayerAbility ability = active_abilities[index];
            ability.OnActivate();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false if the type is not tracked. Otherwise the component gets OnDeactivate before
    /// it is removed and destroyed.
    /// </summary>
    public bool DeactivateAbility(PlayerAbility.Abilities type) 
    {
        int index = active_abilities_types.IndexOf((int)type);
        if (index > -1)
        {
            PlayerAbility ability = active_abilities[index];
            ability.OnDeactivate();

            // The same index is removed from both lists so that positions still pair each
            // component with its type.
            active_abilities.RemoveAt(index);
            active_abilities_types.RemoveAt(index);
            Destroy(ability);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Same removal as DeactivateAbility, but canAdjust is passed to OnDeactivate. The two booster
    /// deactivators use this.
    /// </summary>
    public bool DeactivateAbility_withCanAdjustFlag(PlayerAbility.Abilities type, bool canAdjust)
    {
        int index = active_abilities_types.IndexOf((int)type);
        if (index > -1)
        {
            PlayerAbility ability = active_abilities[index];
            ability.OnDeactivate(canAdjust);

            active_abilities.RemoveAt(index);
            active_abilities_types.RemoveAt(index);
            Destroy(ability);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Stops every tracked ability, starts both lists empty and cancels any randomizer spin. The
    /// null check covers the first call from Init, when the lists don't exist yet.
    /// </summary>
    public void Reset()
    {
        if (active_abilities != null)
        {
            for (int i = 0; i < active_abilities.Count; i++)
            {
                PlayerAbility ability = active_abilities[i];
                ability.OnDeactivate();
                Destroy(ability);
            }
        }

        active_abilities = new List<PlayerAbility>();
        active_abilities_types = new List<int>();

        DeactivateRandomizer();
    }

    public void Init()
    {
        enabled = true;

        // The holder must be a direct child named "PlayerAbilities". Otherwise FindChild gives
        // nothing and reading gameObject throws.
        PlayerAbilitiesHolder = transform.FindChild("PlayerAbilities").gameObject;
        PlayerAbilitiesHolder.SetActive(true);

        Reset();

        // Each Init adds one subscription per handler, so Init and CleanUp should alternate; two
        // Inits in a row would run every handler twice per event.
        GameEventManager.Restart += Reset;
        GameEventManager.GameCleanUp += CleanUp;

        // Power Ups listeners (Activate/Deactivate)
        GameEventManager.MultiplierItemCollected += ActivateMultiplier;
        GameEventManager.ShapeShiftItemCollected += ActivateShapeshifter;
        GameEventManager.RandomizerItemCollected += ActivateRandomizer;
    }

    /// <summary>
    /// Handlers are unsubscribed before Reset, so no collected-item event can start an ability
    /// while state is being torn down.
    /// </summary>
    public void CleanUp()
    {
        GameEventManager.Restart -= Reset;
        GameEventManager.GameCleanUp -= CleanUp;

        // Power Ups listeners (Activate/Deactivate)
        GameEventManager.MultiplierItemCollected -= ActivateMultiplier;
        GameEventManager.ShapeShiftItemCollected -= ActivateShapeshifter;
        GameEventManager.RandomizerItemCollected -= ActivateRandomizer;

        Reset();
        PlayerAbilitiesHolder.SetActive(false);

        // Clean Stock Items UI and stop listening touch updates
        ClearStockItems();

        enabled = false;
    }

    /// <summary>
    /// Stopping the randomizer cancels its coroutine, so a spin interrupted by suspension never
    /// grants its ability. The stock buttons are destroyed here and drawn again by OnActivate or
    /// OnReactivate.
    /// </summary>
    public void OnSuspend()
    {
        DeactivateRandomizer();
        if (randomizerButton != null) randomizerButton.hidden = true;

        // Clean Stock Items UI and stop listening touch updates
        ClearStockItems();
    }

    /// <summary>
    /// Draws the stock buttons. If called again without ClearStockItems, a second set of buttons is
    /// added to the lists.
    /// </summary>
    public void OnActivate()
    {
        // Draw player stock items
        DrawStockItems();
    }

    public void OnReactivate()
    {
        if (randomizerButton != null) randomizerButton.hidden = false;

        // Draw player stock items
        DrawStockItems();
    }

    /// <summary>
    /// Booster
    /// </summary>
    public void ActivateBooster()
    {
        ActivateAbility(PlayerAbility.Abilities.Boost);
    }

    /// <summary>
    /// canAdjust is true only when ManualBoost is not running. Example: if both Boost and
    /// ManualBoost are active, ending Boost passes false.
    /// </summary>
    public void DeactivateBooster()
    {
        DeactivateAbility_withCanAdjustFlag(PlayerAbility.Abilities.Boost, IsAbilityActive(PlayerAbility.Abilities.ManualBoost) ? false : true);
    }

    public void ActivateManualBooster()
    {
        ActivateAbility(PlayerAbility.Abilities.ManualBoost);
    }

    /// <summary>
    /// Mirror of DeactivateBooster: passes false while Boost is still running, true otherwise.
    /// </summary>
    public void DeactivateManualBooster()
    {
        DeactivateAbility_withCanAdjustFlag(PlayerAbility.Abilities.ManualBoost, IsAbilityActive(PlayerAbility.Abilities.Boost) ? false : true);
    }

    /// <summary>
    /// Revive
    /// </summary>
    public void ActivateRevive()
    {
        ActivateAbility(PlayerAbility.Abilities.Revive);
    }

    public void DeactivateRevive()
    {
        DeactivateAbility(PlayerAbility.Abilities.Revive);
    }

    /// <summary>
    /// Shield
    /// </summary>
    public void ActivateShield(int duration)
    {
        ActivateAbility(PlayerAbility.Abilities.Shield);
    }

    public void DeactivateShield()
    {
        DeactivateAbility(PlayerAbility.Abilities.Shield);
    }

    /// <summary>
    /// Multiplier
    /// </summary>
    public void ActivateMultiplier()
    {
        ActivateAbility(PlayerAbility.Abilities.Multiplier);
    }

    public void DeactivateMultiplier()
    {
        DeactivateAbility(PlayerAbility.Abilities.Multiplier);
    }

    /// <summary>
    /// Magnet
    /// </summary>
    public void ActivateMagnet()
    {
        ActivateAbility(PlayerAbility.Abilities.Magnet);
    }

    public void DeactivateMagnet()
    {
        DeactivateAbility(PlayerAbility.Abilities.Magnet);
    }

    /// <summary>
    /// Shape Shifters
    /// </summary>
    public void ActivateShapeshifter(GameObject prefab, int duration)
    {
        DeactivateShapeshifter();
        ActivateAbilityWithPrefab(PlayerAbility.Abilities.Shapeshift_pirana, prefab);
    }

    /// <summary>
    /// Checks piranha, then dolphin, then shark, and ends only the first one that is enabled. A
    /// tracked shapeshift whose component is disabled is skipped, because IsAbilityActive ignores
    /// it.
    /// </summary>
    public void DeactivateShapeshifter()
    {
        if (IsAbilityActive(PlayerAbility.Abilities.Shapeshift_pirana))
            DeactivateAbility(PlayerAbility.Abilities.Shapeshift_pirana);
        else if (IsAbilityActive(PlayerAbility.Abilities.Shapeshift_dolphin))
            DeactivateAbility(PlayerAbility.Abilities.Shapeshift_dolphin);
        else if (IsAbilityActive(PlayerAbility.Abilities.Shapeshift_shark))
            DeactivateAbility(PlayerAbility.Abilities.Shapeshift_shark);
    }

    /// <summary>
    /// Randomizer
    /// </summary>
    public void ActivateRandomizer()
    {
        // Stopping before starting restarts the spin when another randomizer item is collected
        // mid-spin, so only one run is active. The string overload is used because stopping by
        // name only reaches coroutines started by name.
        StopCoroutine("AnimateRandomizer");
        StartCoroutine("AnimateRandomizer");
    }

    /// <summary>
    /// The wait grows by 1.3 after each pick: 0.05, 0.065, 0.0845 seconds and so on. The loop exits
    /// once the summed waits reach 3, which takes 12 picks and about 3.7 seconds; the last wait is
    /// about 0.9 s. The final pick then stays on screen for one more second.
    /// </summary>
    private IEnumerator AnimateRandomizer()
    {
        randomizer_flag = true;

        float randomizer_timer_count = 0;
        float randomizer_timer_step = 0.05f; 
        float randomizer_timer_duration = 3f;
        float randomizer_timer_step_increment = 1.3f;

        Managers.Audio.PlayRandomizerItemActiveSound();

        while (randomizer_timer_count < randomizer_timer_duration)
        {
            // A pick and its icon are drawn before each wait, so the first icon appears
            // immediately and the last pick is the one granted.
            Generate_RandomizerItem();
            DrawRandomizer();

            yield return new WaitForSeconds(randomizer_timer_step);
            randomizer_timer_count += randomizer_timer_step;
            randomizer_timer_step *= randomizer_timer_step_increment;
        }

        yield return new WaitForSeconds(1f);
        randomizer_flag = false;

        ClearRandomizer();
        Managers.Audio.ForceStopRandomizerItemActiveSound();


        int ability_index = randomizer_current_index;

        // Converts the randomizer position into the enum value. Positions follow the weight array
        // order, so 4 is dolphin and 5 is magnet, whatever the enum's own numbering.
        switch (ability_index)
        {
            case 0:
                ability_index = (int)PlayerAbility.Abilities.Boost;  //0 - PlayerAbility.Abilities.Boost;
                break;
            case 1:
                ability_index = (int)PlayerAbility.Abilities.Revive;  //1 - PlayerAbility.Abilities.Revive;
                break;
            case 2:
                ability_index = (int)PlayerAbility.Abilities.Shield;  //2 - PlayerAbility.Abilities.Shield
                break;
            case 3:
                ability_index = (int)PlayerAbility.Abilities.Multiplier;  //3 - PlayerAbility.Abilities.Multiplier;
                break;
            case 4:
                ability_index = (int)PlayerAbility.Abilities.Shapeshift_dolphin; //4 - Dolphin;
                break;
            case 5:
                ability_index = (int)PlayerAbility.Abilities.Magnet;  //5 - PlayerAbility.Abilities.Magnet;
                break;
            case 6:
                ability_index = (int)PlayerAbility.Abilities.Shapeshift_shark; //6 - Shark;
                break;
            case 7:
                ability_index = (int)PlayerAbility.Abilities.Shapeshift_pirana;  //7 - Piranha;
                break;
        }

        // The three shapeshift types need a prefab, so they go through ActivateAbilityWithPrefab
        // with the matching static getter. Every other type uses ActivateAbility.
        if (ability_index == (int)PlayerAbility.Abilities.Shapeshift_dolphin)
            ActivateAbilityWithPrefab((PlayerAbility.Abilities)ability_index, PlayerAbility.GetDolphinShapeshiftPrefab());
        else if (ability_index == (int)PlayerAbility.Abilities.Shapeshift_shark)
            ActivateAbilityWithPrefab((PlayerAbility.Abilities)ability_index, PlayerAbility.GetSharkShapeshiftPrefab());
        else if (ability_index == (int)PlayerAbility.Abilities.Shapeshift_pirana)
            ActivateAbilityWithPrefab((PlayerAbility.Abilities)ability_index, PlayerAbility.GetPiranhaShapeshiftPrefab());
        else
            ActivateAbility((PlayerAbility.Abilities)ability_index);
    }

    /// <summary>
    /// Cancels a spin in progress before it reaches its grant step, then removes the icon and stops
    /// the spin sound. Reset and OnSuspend both rely on this.
    /// </summary>
    public void DeactivateRandomizer()
    {
        StopCoroutine("AnimateRandomizer");

        randomizer_flag = false;

        ClearRandomizer();
        Managers.Audio.ForceStopRandomizerItemActiveSound();
    }

    /// <summary>
    /// Weighted pick over the eight weights, which add up to 33. Random.Range with ints excludes
    /// its upper bound, so the roll is 0 to 32. Running thresholds are 3, 6, 10, 13, 19, 20, 27 and
    /// 33. Example: a roll of 19 first passes at 20, giving position 5 (Magnet), which only one
    /// roll in 33 does.
    /// </summary>
    public void Generate_RandomizerItem()
    {
        int total_probability = 0;
        int cur_probability_threshold = 0;

        for (int i = 0; i < randomizer_items_probabilities.Length; ++i)
            total_probability += randomizer_items_probabilities[i];

        // If every weight were zero, the roll would be 0, no threshold would exceed it, and the
        // previous index would stay unchanged.
        int given_probability = Random.Range(0, total_probability);

        for (int i = 0; i <= randomizer_items_probabilities.Length - 1; ++i)
        {
            cur_probability_threshold += randomizer_items_probabilities[i];
            if (cur_probability_threshold > given_probability)
            {
                randomizer_current_index = i;
                break;
            }
        }
    }

    /// <summary>
    /// Maps an ability to its shop category. All three shapeshift forms share Shapeshift, and any
    /// type not listed, such as ManualBoost, becomes Other.
    /// </summary>
    private ShopItem.ShopItemTypes GetAbilityShopItemIndex(PlayerAbility.Abilities type)
    {
        ShopItem.ShopItemTypes index; 
        
        switch (type)
        {
            case PlayerAbility.Abilities.Boost:
                index = ShopItem.ShopItemTypes.Boost;
                break;

            case PlayerAbility.Abilities.Revive:
                index = ShopItem.ShopItemTypes.Revive;
                break;

            case PlayerAbility.Abilities.Shield:
                index = ShopItem.ShopItemTypes.Shield;
                break;

            case PlayerAbility.Abilities.Multiplier:
                index = ShopItem.ShopItemTypes.Multiplier;
                break;
            
            case PlayerAbility.Abilities.Shapeshift_shark:
            case PlayerAbility.Abilities.Shapeshift_dolphin:
            case PlayerAbility.Abilities.Shapeshift_pirana:
                index = ShopItem.ShopItemTypes.Shapeshift;
                break;

            case PlayerAbility.Abilities.Magnet:
                index = ShopItem.ShopItemTypes.Magnet;
                break;

            default:
                index = ShopItem.ShopItemTypes.Other;
                break;
        }

        return index;
    }

    /// <summary>
    /// UI
    /// </summary>
    public void DrawRandomizer() //we need to destroy buttons when we create a new one! Normal for UITK
    {
        // randomizer_current_index is always 0 to 7, because the weight array has eight entries,
        // so one of the cases below always assigns a new button.
        if (randomizerButton != null) randomizerButton.destroy();

        switch(randomizer_current_index)
        {
            case 0:
                randomizerButton = UIButton.create("boost.png", "boost.png", 0, 0);  
                break;

            case 1:
                randomizerButton = UIButton.create("heart.png", "heart.png", 0, 0);
                break;

            case 2:
                randomizerButton = UIButton.create("shield.png", "shield.png", 0, 0);
                break;

            case 3:
                randomizerButton = UIButton.create("2x_multiplier.png", "2x_multiplier.png", 0, 0);
                break;

            case 4:
                randomizerButton = UIButton.create("dolphin.png", "dolphin.png", 0, 0);
                break;

            case 5:
                randomizerButton = UIButton.create("magnet.png", "magnet.png", 0, 0);
                break;

            case 6:
                randomizerButton = UIButton.create("shark.png", "shark.png", 0, 0);
                break;

            case 7:
                randomizerButton = UIButton.create("pirana.png", "pirana.png", 0, 0);
                break;
        }

        // Scaled to 70% of the resolution factor. Example: scaleToResolution 1.5 gives a scale of
        // 1.05, and the button is then pinned to the top of the screen.
        randomizerButton.scale = Vector3.one * 0.7f * Managers.Screen.scaleToResolution;
        randomizerButton.positionFromTop(0, 0);
    }

    public void ClearRandomizer()
    {
        if (randomizerButton != null)
        {
            randomizerButton.destroy();
            randomizerButton = null;
        }
    }

    /// <summary>
    /// Lays out items in screen pixels from the bottom-left. Example with scale 1 and a 1000 px
    /// tall screen: size is 87 and dummyY is 10. Item 0 goes at (28, 20) and item 1 at (133.5, 10),
    /// side by side. Items from 2 on stack up a column at x 9, at y 112, 214 and so on.
    /// </summary>
    public void DrawStockItems()
    {
        List<ShopItem> stockItems = Managers.Data.ShopItems.FindAllShopItemsAbilities();

        // Constants
        float size = 87f * Managers.Screen.scaleToResolution;
        float xPos0 = 0;
        float yPos0 = 15f;

        // Variables to be used
        float dummyX = xPos0 + yPos0;
        float dummyY = UnityEngine.Screen.height * 0.01f;
        float dummyYSpacing = 10f;
        
        for (int i = 0; i < stockItems.Count; i++)
        {
            // The first item sits 13 px right of and 10 px above the base point; the xPos0/dummyX
            // update then places the second one 31.5 px past its right edge.
            if (i == 0)
            {
                DrawStockItem(dummyX + (dummyYSpacing * 1.3f), dummyY + (dummyYSpacing), size, stockItems[i]);
                xPos0 = dummyX + size;
                dummyX = xPos0 + (yPos0 * 2.1f);
            }
            else if(i >= 2)
            {
                xPos0 = 0;
                dummyX = xPos0 + (yPos0 * 0.6f);
                // Each stacked item rises by one button plus 15 px. Index i maps to row i-1, so
                // item 2 sits one row above the bottom line.
                float yPos = dummyY + (size + yPos0) * (i - 1);
                DrawStockItem(dummyX, yPos, size, stockItems[i]);
            }
            else
            {
                DrawStockItem(dummyX, dummyY, size, stockItems[i]);
                xPos0 = dummyX + size;
                dummyX = xPos0 + (yPos0 * 3f);
            }
        }
    }

    /// <summary>
    /// Assumes both lists have the same length, which the draw methods keep. They are replaced with
    /// new lists so the next draw starts from index 0.
    /// </summary>
    public void ClearStockItems()
    {
        for(int i = 0; i < stockItemBtns.Count; i++)
        {
            stockItemBtns[i].destroy();
            stockItemTxts[i].destroy();
        }

        stockItemBtns = new List<UIButton>();
        stockItemTxts = new List<UITextInstance>();
    }

    //Stock Items
    private void DrawStockItem(float x0, float y0, float size, ShopItem item)
    {
        switch(item.type)
        {
            case ShopItem.ShopItemTypes.Boost:
                DrawBoostStockItem(x0, y0, size, item);
                break;
            case ShopItem.ShopItemTypes.Magnet:
                DrawMagnetStockItem(x0, y0, size, item);
                break;
            case ShopItem.ShopItemTypes.Shield:
                DrawShieldStockItem(x0, y0, size, item);
                break;
            default:
                break;
        }
    }

    private void DrawBoostStockItem(float x0, float y0, float size, ShopItem item)
    {
        bool active = IsAbilityActive(PlayerAbility.Abilities.Boost);
        UIButton boostBtn = UIButton.create("bolt1.png", "bolt2.png", 0, 0);
        boostBtn.setSize(size, size);
        // positionFromBottomLeft takes fractions of the screen, so the pixel offsets are divided
        // by screen width and height.
        boostBtn.positionFromBottomLeft(y0 / UnityEngine.Screen.height, x0 / UnityEngine.Screen.width);
        boostBtn.highlightedTouchOffsets = new UIEdgeOffsets(30);
        // The count label sits just past 95% of the button's width. Its y is Screen.height minus
        // y0 minus a fifth of the button height, so it lines up with the bottom-based button
        // position.
        UITextInstance sText = Managers.Screen.textType1.addTextInstance("x" + item.stock, x0 + boostBtn.width * 0.95f, UnityEngine.Screen.height - y0 - (boostBtn.height * 0.2f), 0.15f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Left, UITextVerticalAlignMode.Middle);

        // Active state is read at touch time. Stock left and not running: spend one unit, start
        // the ability and show the updated count from item.stock. Already running: play the
        // disabled sound. No stock: play the locked sound.
        boostBtn.onTouchUp += (UIButton button) => {
            bool act = IsAbilityActive(PlayerAbility.Abilities.Boost);
            if(item.stock > 0 && !act)
            {
                Managers.Data.ShopItems.SpendStockItem(item.group_id, item.element_id);
                ActivateBooster();
                sText.text = "x" + item.stock;
            }
            else if (act)
            {
                Managers.Audio.PlaySkillDisabledSound();
            }
            else
            {
                Managers.Audio.PlayNegativeLockedSound();
            }
        };
        stockItemBtns.Add(boostBtn);
        stockItemTxts.Add(sText);
    }

    private void DrawShieldStockItem(float x0, float y0, float size, ShopItem item)
    {
        bool active = IsAbilityActive(PlayerAbility.Abilities.Shield);
        UIButton shieldBtn = UIButton.create("shield1.png", "shield2.png", 0, 0);
        shieldBtn.setSize(size, size);
        shieldBtn.positionFromBottomLeft(y0 / UnityEngine.Screen.height, x0 / UnityEngine.Screen.width);
        shieldBtn.highlightedTouchOffsets = new UIEdgeOffsets(30);
        UITextInstance sText = Managers.Screen.textType1.addTextInstance("x" + item.stock, x0 + shieldBtn.width * 0.95f, UnityEngine.Screen.height - y0 - (shieldBtn.height * 0.2f), 0.15f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Left, UITextVerticalAlignMode.Middle);

        // Same three outcomes as the boost button, but a successful touch calls ActivateShield
        // with 15.
        shieldBtn.onTouchUp += (UIButton button) => {
            bool act = IsAbilityActive(PlayerAbility.Abilities.Shield);
            if(item.stock > 0 && !act)
            {
                Managers.Data.ShopItems.SpendStockItem(item.group_id, item.element_id);
                ActivateShield(15);
                sText.text = "x" + item.stock;
            }
            else if (act)
            {
                Managers.Audio.PlaySkillDisabledSound();
            }
            else
            {
                Managers.Audio.PlayNegativeLockedSound();
            }
        };
        stockItemBtns.Add(shieldBtn);
        stockItemTxts.Add(sText);
    }

    private void DrawMagnetStockItem(float x0, float y0, float size, ShopItem item)
    {
        bool active = IsAbilityActive(PlayerAbility.Abilities.Magnet);
        UIButton magnetButton = UIButton.create("magnet1.png", "magnet2.png", 0, 0);
        magnetButton.setSize(size, size);
        magnetButton.positionFromBottomLeft(y0 / UnityEngine.Screen.height, x0 / UnityEngine.Screen.width);
        magnetButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        UITextInstance sText = Managers.Screen.textType1.addTextInstance("x" + item.stock, x0 + magnetButton.width * 0.95f, UnityEngine.Screen.height - y0 - (magnetButton.height * 0.2f), 0.15f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Left, UITextVerticalAlignMode.Middle);

        // Same three outcomes as the boost button, starting the Magnet ability on success.
        magnetButton.onTouchUp += (UIButton button) => {
            bool act = IsAbilityActive(PlayerAbility.Abilities.Magnet);
            if(item.stock > 0 && !act)
            {
                Managers.Data.ShopItems.SpendStockItem(item.group_id, item.element_id);
                ActivateMagnet();
                sText.text = "x" + item.stock;
            }
            else if (act)
            {
                Managers.Audio.PlaySkillDisabledSound();
            }
            else
            {
                Managers.Audio.PlayNegativeLockedSound();
            }
        };
        stockItemBtns.Add(magnetButton);
        stockItemTxts.Add(sText);
    }

    private void DrawReviveStockItem(float x0, float y0, float size, ShopItem item)
    {
        bool active = IsAbilityActive(PlayerAbility.Abilities.Revive);
        UIButton healthBtn = UIButton.create("health1.png", "health2.png", 0, 0);
        healthBtn.setSize(size, size);
        healthBtn.positionFromBottomLeft(y0 / UnityEngine.Screen.height, x0 / UnityEngine.Screen.width);
        healthBtn.highlightedTouchOffsets = new UIEdgeOffsets(30);
        // Unlike the other stock items, this label uses its own UIText built from the action_font
        // atlas rather than the shared textType1.
        UIText actionFont = new UIText(Managers.Screen.textToolkit, "action_font", "action_font.png");
        UITextInstance sText = actionFont.addTextInstance("x" + item.stock, x0 + healthBtn.width * 0.95f, UnityEngine.Screen.height - y0 - (healthBtn.height * 0.2f), 0.15f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Left, UITextVerticalAlignMode.Middle);

        // Same three outcomes as the other stock buttons, starting Revive on success.
        healthBtn.onTouchUp += (UIButton button) => {
            bool act = IsAbilityActive(PlayerAbility.Abilities.Revive);
            if(item.stock > 0 && !act)
            {
                Managers.Data.ShopItems.SpendStockItem(item.group_id, item.element_id);
                ActivateRevive();
                sText.text = "x" + item.stock;
            }
            else if (act)
            {
                Managers.Audio.PlaySkillDisabledSound();
            }
            else
            {
                Managers.Audio.PlayNegativeLockedSound();
            }
        };
        stockItemBtns.Add(healthBtn);
        stockItemTxts.Add(sText);
    }

}
