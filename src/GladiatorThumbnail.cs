using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A training gladiator's picture and name on the HUD, shown instead of its model while the city
/// already shows as many gladiator models as it may.
/// </summary>
public class GladiatorThumbnail : MonoBehaviour
{
    public Thumbnail thumbnail;
    public Text nameTxt;

    /// <summary>
    /// Takes the picture of _model with the render settings _renderConfig; the model is destroyed.
    /// </summary>
    public void Initialize(string _id, string _name, GameObject _model, string _renderConfig)
    {
        nameTxt.text = _name;
        thumbnail.TakeSnapshot(_id, _model, _renderConfig, true, Vector2.zero, false);
    }
}
