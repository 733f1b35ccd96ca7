/// <summary>
/// Keys FXManager's pools: one value per effect prefab in its effectList.
/// </summary>
public enum FX_TYPE
{
    ITEM_COMPLETED,
    SMOKE
}
