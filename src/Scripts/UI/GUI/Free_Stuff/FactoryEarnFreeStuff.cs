/*
 * Builds a fixed, in-code list of company entities for the free-reward window. Each entity gets a
 * social-media component with one entry per listed platform, and a company-data component naming a
 * logo resource. The constructor fills CompanyEntities once. GUIEarnFreeStuff then reads that
 * list, loads each logo, and turns every social-media entry into a claim button. The window
 * records claims under each entity's name, so changing a name here stops earlier claims for that
 * company from being recognized.
 */
using System.Collections.Generic;
using UnityEngine;
public class FactoryEarnFreeStuff
{
    /// <summary>
    /// List order is display order: the window parents each company row into its scroll field by
    /// index, and each parented row goes after the ones before it.
    /// </summary>
    public List<Entity> CompanyEntities = new List<Entity>();

    public FactoryEarnFreeStuff()
    {
        // Population happens eagerly, so every new factory yields its own fresh set of entities
        // rather than sharing one.
        Create();
    }

    private void Create()
    {
        Entity bluefield = new Entity("Bluefield Games");
        SocialMediaComponent socialMediaComponent = new SocialMediaComponent();
        // Each entry pairs a SocialMediaType with a link; the window later reads the type,
        // rewards, labels and link from the component's Components list.
        socialMediaComponent.AddMediaComponent(SocialMediaType.Facebook, "http://www.facebook.com/BluefieldGames");
        socialMediaComponent.AddMediaComponent(SocialMediaType.Twitter, "http://www.twitter.com/BluefieldGames");
        socialMediaComponent.AddMediaComponent(SocialMediaType.Youtube, "http://www.youtube.com/channel/BluefieldGames");
        bluefield.AddComponent(socialMediaComponent);
        // The window looks up this resource path as a Sprite when it builds the company's row.
        bluefield.AddComponent(new CompanyDataComponent("UnAtlassedTextures/IXVELIX"));
        CompanyEntities.Add(bluefield);

        Entity harborline = new Entity("Harborline Works");
        // The variable is reassigned to a new component for each company, so one company's entries
        // never end up on another entity.
        socialMediaComponent = new SocialMediaComponent();
        socialMediaComponent.AddMediaComponent(SocialMediaType.Facebook, "https://www.facebook.com/harborlineworks/");
        socialMediaComponent.AddMediaComponent(SocialMediaType.Twitter, "https://twitter.com/HarborlineWorks");
        socialMediaComponent.AddMediaComponent(SocialMediaType.Youtube, "https://www.youtube.com/user/HarborlineWorks");
        harborline.AddComponent(socialMediaComponent);
        harborline.AddComponent(new CompanyDataComponent("UnAtlassedTextures/Zalvonia"));
        CompanyEntities.Add(harborline);

        Entity copperhill = new Entity("Copperhill Interactive");
        socialMediaComponent = new SocialMediaComponent();
        socialMediaComponent.AddMediaComponent(SocialMediaType.Facebook, "http://www.facebook.com/copperhillinteractive");
        socialMediaComponent.AddMediaComponent(SocialMediaType.Twitter, "http://www.twitter.com/copperhillint");
        socialMediaComponent.AddMediaComponent(SocialMediaType.Youtube, "http://www.youtube.com/user/copperhillinteractive");
        // Companies have different entry counts (three for some, four here), so the window builds
        // each row from the component's list length rather than a fixed number.
        socialMediaComponent.AddMediaComponent(SocialMediaType.Instagram, "http://www.instagram.com/copperhillinteractive");
        copperhill.AddComponent(socialMediaComponent);
        copperhill.AddComponent(new CompanyDataComponent("UnAtlassedTextures/cyvoTec"));
        CompanyEntities.Add(copperhill);

        Entity duskline = new Entity("Duskline");
        socialMediaComponent = new SocialMediaComponent();
        socialMediaComponent.AddMediaComponent(SocialMediaType.Facebook, "http://www.facebook.com/dusklinemusic");
        socialMediaComponent.AddMediaComponent(SocialMediaType.Youtube, "http://www.youtube.com/channel/DusklineMusic");
        socialMediaComponent.AddMediaComponent(SocialMediaType.BandCamp, "http://duskline.bandcamp.com/");
        duskline.AddComponent(socialMediaComponent);
        duskline.AddComponent(new CompanyDataComponent("UnAtlassedTextures/ObraVo"));
        CompanyEntities.Add(duskline);

    }

}
