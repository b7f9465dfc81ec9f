using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stage (or checkpoint) marker of the chained-match strip: its number, blue once played.
/// </summary>
public class ChainedModuleScrollStage : MonoBehaviour
{
    public Text stageNumber;
    public Image blueImg;

    public void Initialize(SerializableChainedMatch _chainedMatch, int _stageIdx, bool _hasPlay, bool _calledFromMainWindow, int _hqLevel)
    {
        stageNumber.text = (_stageIdx + 1).ToString();
        blueImg.gameObject.SetActive(_hasPlay);
    }
}
