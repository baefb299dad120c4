using UnityEngine;
using UnityEngine.UI;

/// <summary>The title scene: tap to start, the name panel and a LoadingScene.</summary>
public static class TitleScene
{
    /// <summary>
    /// Builds the title screen under one Canvas: TapToStart with its player data, its clip and an
    /// AudioSource of its own, then the logo, the tap prompt, the name panel and a LoadingScene.
    /// </summary>
    public static void Build()
    {
        Transform canvas = GameAssets.Child<Canvas>(null, "Canvas").transform;
        TapToStart title = GameAssets.Child<TapToStart>(canvas, "TapToStart");
        GameAssets.Set(title, "data", GameAssets.player);
        GameAssets.Set(title, "audioTapToStart", GameAssets.Clip("TapToStart"));
        GameAssets.Set(title, "audioSource", title.gameObject.AddComponent<AudioSource>());
        title.timeAppearLogo = 1f;
        title.timeAppearTap = 0.5f;
        title.logo = GameAssets.Child(canvas, "Logo");
        title.tap = GameAssets.Child(canvas, "Tap", false);
        GameAssets.Child<Text>(title.tap.transform, "TxtTap").text = "TAP TO START";
        title.name = GameAssets.Child(canvas, "Name", false);
        GameAssets.Child<Text>(title.name.transform, "Title").text = "输入你的名字";
        GameObject field = GameAssets.Child(title.name.transform, "InputField");
        // A UI object is laid out on the canvas through a RectTransform, so each one is added
        // before the UI component on that object.
        field.AddComponent<RectTransform>();
        title.inputName = field.AddComponent<InputField>();
        GameObject placeholder = GameAssets.Child(field.transform, "Placeholder");
        placeholder.AddComponent<RectTransform>();
        placeholder.AddComponent<Text>().text = "ENTER YOUR NICKNAME";
        // The tap prompt, the name panel and this warning are the children created with false.
        title.warningEmpty = GameAssets.Child(title.name.transform, "WarningEmpty", false);
        GameAssets.Child<Text>(title.warningEmpty.transform, "TxtWarning").text = "名字不能为空";
        GameAssets.AddLoadingScene(canvas);
        GameAssets.AddAds(null);
    }
}
