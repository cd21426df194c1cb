/*
 * Holds one shop entry's text, prices, link and in-app code, unlock and highlight state, type and
 * amount as public fields set by a single constructor. Costs stay strings. stock has no
 * constructor parameter, so it keeps the default 0, which its field comment reads as infinite.
 */
using UnityEngine;

public class ShopItem
{
    public int group_id;
    public int element_id; // if you mess up with the order of item_id and achiev_id, problems. name them differently in future projects.
    public int required_level;
    public bool locked;
    public bool highlighted;
    public int highlight_type; // 0 for none, 1 for new, 2 for limited
    public int stock; // number of items in stock. 0 for infinite.

    public ShopItemTypes type;
    public string name = string.Empty;
    public string description = string.Empty;
    public string highlight_text = string.Empty;
    public string money_cost = string.Empty;
    public string gold_cost = string.Empty;
    public string pearl_cost = string.Empty;
    public string url = string.Empty;
    public string in_app_code = string.Empty;
    public string img_path = string.Empty;

    public int amount;

    /// <summary>
    /// Members take values from 0 upward in this order, with Other as 0, so any code that stores or
    /// casts these numbers depends on the order.
    /// </summary>
    public enum ShopItemTypes
    {
        
        Other,
        Boost,
        Revive,
        Shield,
        Multiplier,
        Magnet,
        Shapeshift,
        OfferWall,
        Notification,
        FeaturedAd,
        MoreGames,
        Like,
        Review,
        Share,
        Like_Company,
    }

    /// <summary>
    /// The parameter order differs from the field order: highlight_type and img_path come after the
    /// cost, url and in_app_code strings. Callers must match arguments to this list by position,
    /// not to the field order.
    /// </summary>
    public ShopItem(string name, string description,
        int group_id, int element_id,
        int required_level, bool locked, bool highlighted, string highlight_text,
        string money_cost, string gold_cost, string pearl_cost, string url, string in_app_code, 
        int highlight_type, string img_path, ShopItemTypes type, int amount)
    {
        this.name = name;
        this.description = description;
        this.group_id = group_id;
        this.element_id = element_id;
        this.required_level = required_level;
        this.locked = locked;
        this.highlighted = highlighted;
        this.highlight_text = highlight_text;
        this.money_cost = money_cost;
        this.gold_cost = gold_cost;
        this.pearl_cost = pearl_cost;
        this.url = url;
        this.in_app_code = in_app_code;
        this.highlight_type = highlight_type;
        this.img_path = img_path;
        
        this.type = type;
        this.amount = amount;
    }
}
