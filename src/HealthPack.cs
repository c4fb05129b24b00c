/// <summary>
/// A sprite object that carries a settable heal amount; nothing in this class reads or applies it.
/// </summary>
class HealthPack : SpriteGameObject
{
    int healAmount;

    public int HealAmount {
        get { return healAmount; }
        set { healAmount = value; }
    }

    public HealthPack(string filePath, string id = "", float layer = 0.2f)
        : base(filePath, id, layer)
    {
    }
}
