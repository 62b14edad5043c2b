/*
 * Holds the data for a company image name and for a list of social media entries.
 * AddMediaComponent takes a platform type and URL, fills in that platform's icon string, action
 * label and gold and premium rewards, and appends the entry to Components. Entries are never
 * checked for duplicates, so adding the same platform twice gives two rewardable entries.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CompanyDataComponent : IComponent
{
    public string CompanyImageName;

    /// <summary>
    /// Only stores the name it is given; nothing here checks it or loads an image.
    /// </summary>
    public CompanyDataComponent(string imgName)
    {
        CompanyImageName = imgName;
    }
}

public class SocialMediaComponent : IComponent
{

    /// <summary>
    /// Filled only through AddMediaComponent, in the order of the calls.
    /// </summary>
    public List<SocialMediaData> Components = new List<SocialMediaData>();

    public void AddMediaComponent(SocialMediaType type, string url)
    {
        SocialMediaData data = new SocialMediaData();
        data.URL = url;
        data.Type = type;
        // The switch has no default, so any other type value is still added with only URL and Type
        // set: ImageName and ActionName stay null and both rewards stay zero.
        switch (type)
        {
            case SocialMediaType.Facebook:
                data.ImageName = TmproID.Facebook.InlineString();
                data.ActionName = "Like";
                data.GoldReward = 530;
                data.PremiumReward = 10;
                break;
            case SocialMediaType.Youtube:
                data.ImageName = TmproID.Youtube.InlineString();
                data.ActionName = "Subscribe";
                data.GoldReward = 265;
                data.PremiumReward = 5;
                break;
            case SocialMediaType.Twitter:
                data.ImageName = TmproID.Twitter.InlineString();
                data.ActionName = "Follow";
                data.GoldReward = 400;
                data.PremiumReward = 8;
                break;
            case SocialMediaType.Instagram:
                data.ImageName = TmproID.Instagram.InlineString();
                data.ActionName = "Follow";
                data.GoldReward = 265;
                data.PremiumReward = 5;
                break;
            case SocialMediaType.BandCamp:
                data.ImageName = TmproID.BandCamp.InlineString();
                data.ActionName = "Visit";
                data.GoldReward = 265;
                data.PremiumReward = 5;
                break;
        }
        Components.Add(data);
    }

}

public class SocialMediaData
{
    public SocialMediaType Type;
    public string URL;
    public string ImageName;
    public string ActionName;
    public int GoldReward;
    public int PremiumReward;
    /// <summary>
    /// Starts false for every new entry; nothing in AddMediaComponent sets it.
    /// </summary>
    public bool Claimed;
}
