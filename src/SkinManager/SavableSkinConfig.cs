using System;

namespace SkinManager
{
    /// <summary>
    /// The skin a fighter wears, as the save keeps it. Null means the model's own skin.
    /// </summary>
    [Serializable]
    public class SavableSkinConfig
    {
    }
}
