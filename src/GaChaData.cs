/*
 * Plain containers for the gacha screen: banner entries plus the counts, prices and names shown on
 * the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class BannerData
{
    public int page_num;
    public int type;
    public string img_url;

    public BannerData(string _page_num, int _type, string _img_url)
    {
        type = _type;
        img_url = _img_url;
        // The page number arrives as a string. It goes through getParseLangData and then
        // Convert.ToInt32, which throws if the result is not numeric text. The image URL is then
        // overwritten by its own parsed form.
        var parseStringData = Extensions.getParseLangData(_page_num);
        page_num = System.Convert.ToInt32(parseStringData);
        img_url = Extensions.getParseLangData(img_url);
    }
}

public class GaChaSceneData
{
    public int cur_weapon_cnt;

    public int max_weapon_cnt;
    public int Ticket_cnt;

    public int Gacha_point;
    public int curhunterCoin;
    public int stuff_point;
    public bool useTicket;

    public string gachaOneName;
    public string gacha11Name;
    public string stuffName;

    public int gachaOnePrice;
    public int gacha11Price;
    public int MaxStuff;
    public int autoupgradecnt;

    public List<BannerData> BannerList = new List<BannerData>();
}
