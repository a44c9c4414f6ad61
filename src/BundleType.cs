/// <summary>
/// Asset bundle categories with explicit, contiguous values 0 through 18, covering scenes, sprites,
/// windows, audio, scripts, data, effects and text pages.
/// </summary>
public enum BundleType
{
    StartBundle = 0,
    SceneBundle = 1,
    SpriteBundle = 2,
    WindowBundle = 3,
    AudioBundle = 4,
    LuaScriptBundle = 5,
    MainBundle = 6,
    BaseBundle = 7,
    GameDataBundle = 8,
    EffectBundle = 9,
    SpritePartBundle = 10,
    SpritePrefabBundle = 11,
    PartBundle = 12,
    IllegalText = 13,
    InitRoot = 14,
    AudioClipBundle = 15,
    LegalText = 16,
    Privacy = 17,
    Agreement = 18,
}
