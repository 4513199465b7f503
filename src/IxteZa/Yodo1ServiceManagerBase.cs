using UnityEngine;

namespace IxteZa
{
    [System.Serializable]
    public class AdvertItem
    {
        public string Name;            //名字
        public long AdIndex;
        public string BannerUrl;               //跳转 Url (android 跳转为 Activity 的     完整路径)
        public string IntersUrl;               //跳转 Url (android 跳转为 Activity 的     完整路径)
        public string VideoUrl;                //跳转 Url (android 跳转为 Activity 的     完整路径)
        public bool EnableBanner;             //是否开启广告
        public bool EnableInters;             //是否开启广告
        public bool EnableVideo;              //是否开启广告
        public bool EnableBannerSelected;     //是否 移动线上广告
        public bool EnableIntersSelected;     //是否 移动线上广告
        public bool EnableVideoSelected;      //是否 移动线上广告
    }

    [System.Serializable]
    public class AdCompositionItem
    {
        //General
        public string Name;            //名字
        public long Index;
        public string Url;               //跳转 Url (android 跳转为 Activity 的     完整路径)
        public bool Enable;             //是否开启广告
        public bool Selected;           //是否 移动线上广告

        //AdComposition
        public const string AdCompositionName = "AdComposition";
        public const string AdmobItemName = "Admob";
        public const string IronSourceVideoItemName = "IronSourceVideo";
        public const string IronSourceInterstitialItemName = "IronSourceInterstitial";
        public const string MopubVideoItemName = "MopubVideo";
        public const string MopubInterstitialItemName = "MopubInterstitial";
        public const string ApplovinVideoItemName = "ApplovinMaxVideo";
        public const string ApplovinInterstitialItemName = "ApplovinMaxInterstitial";

        public const string kName = "Name";
        public const string kIndex = "Index";
        public const string kUrl = "Url";
        public const string kEnable = "Enable";
        public const string kSelected = "Selected";
    }

    [System.Serializable]
    public class BasicItem
    {
        public string Name;                 // Name
        public long Index;
        public string Url;                  // Jump Url
        public bool Enable;                 // Enable
        public bool EnableSelected;
    }
}
