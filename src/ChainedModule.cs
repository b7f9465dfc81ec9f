/*
 * Builds a horizontal progress strip for a chained match. It places one stage or checkpoint marker
 * per playable stage, round bars after round-based stages and connector bars after objective or
 * random stages, each cloned from a template and marked played or not from the current stage and
 * round. As elements are placed, stripOffset adds up their negative widths and each stage's scroll
 * position is recorded, so the strip can then slide to center the current stage. Clones are kept
 * in garbage so that the next Initialize or ResetModule can destroy them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class ChainedModule : MonoBehaviour
{
    public ChainedModuleScrollStage stageTemplate;
    public ChainedModuleScrollStage checkpointTemplate;
    public ChainedModuleScrollBar barTemplate;
    public ChainedModuleScrollBar roundTemplate;
    public ChainedModuleArrowBar startBar;
    public ChainedModuleArrowBar finalBar;
    private int currentStage;
    private int currentRound;
    private int stripOffset; //moving different length bar depend has a checkpoint behing or not.
    /// <summary>
    /// The widths are negative, so stripOffset grows more negative with each element placed.
    /// </summary>
    private int START_SPACE = -45;
    private int START_WIDTH = -50;
    private int BAR_WIDTH = -105;
    private int ROUND_BAR_WIDTH = -73;
    private int STAGE_WIDTH = -140;
    private int CHECKPOINT_WIDTH = -203;
    /// <summary>
    /// Holds every clone Initialize creates, so ResetModule can destroy them.
    /// </summary>
    public List<GameObject> garbage = new List<GameObject>();
    /// <summary>
    /// Holds one entry per placed stage in placement order, plus a final entry for the strip end;
    /// unplayable stages add none, so an index here counts playable stages only.
    /// </summary>
    private List<float> stagesPosition = new List<float>();
    private bool calledFromMainWindow;

    /// <summary>
    /// Initialize chained module bar
    /// </summary>
    /// <param name="_chainedMacht">Chained match values</param>
    /// <param name="_stage">Stage/Chapter to start</param>
    /// <param name="_round">Round in chapter</param>
    public void Initialize(SerializableChainedMatch _chainedMacht, int _stage, int _round, bool _calledFromMainWindow,
        int _hqLevel)
    {
        // Clears the previous strip first so repeated calls don't stack clones.
        ResetModule();
        stagesPosition.Clear();
        stripOffset = 0;
        currentStage = _stage;
        currentRound = _round;
        calledFromMainWindow = _calledFromMainWindow;

        // The strip starts at -95, the -45 space plus the -50 start cap.
        stripOffset = START_SPACE + START_WIDTH;

        startBar.gameObject.SetActive(true);
        startBar.Initialize(currentStage > 0);
        finalBar.gameObject.SetActive(true);
        // The final arrow turns blue only when the current stage equals the count returned with
        // true.
        finalBar.Initialize(currentStage == _chainedMacht.GetStagesCount(true, _hqLevel));

        for (int stageIdx = 0; stageIdx < _chainedMacht.GetStagesCount(false, _hqLevel); stageIdx++)
        {
            if (!_chainedMacht.stages[stageIdx].StageCanBePlayed(stageIdx, _hqLevel))
            {
                continue;
            }

            bool hasPlay;
            // A stage counts as played when it lies before the current one; outside the main
            // window the current stage itself also counts, but only for modes with rounds (not
            // CHAINED, OBJECTIVE or RANDOM).
            if ((stageIdx < currentStage && currentStage > 0)
                || (!calledFromMainWindow && stageIdx < currentStage + 1 && currentStage + 1 > 0
                                           && _chainedMacht.stages[stageIdx].matchMode !=
                                           MatchMode.CHAINED && _chainedMacht.stages[stageIdx].matchMode !=
                                           MatchMode.OBJECTIVE
                                           && _chainedMacht.stages[stageIdx].matchMode != MatchMode.RANDOM)
            )
            {
                hasPlay = true;
            }
            else
            {
                hasPlay = false;
            }

            if (!_chainedMacht.stages[stageIdx].isCheckpoint)
            {
                // Templates are switched on before cloning so the clones start active; the loop's
                // end hides them again.
                stageTemplate.gameObject.SetActive(true);
                ChainedModuleScrollStage stage = Instantiate(stageTemplate);
                stage.transform.SetParent(stageTemplate.transform.parent.transform, false);
                stage.transform.localPosition = new Vector3(0, 0, 0);
                stage.Initialize(_chainedMacht, stageIdx, hasPlay, _calledFromMainWindow, _hqLevel);
                garbage.Add(stage.gameObject);
                // The first normal stage moves the offset from -95 to -235; a checkpoint there
                // would move it to -298 instead.
                stripOffset += STAGE_WIDTH;
            }
            else
            {
                checkpointTemplate.gameObject.SetActive(true);
                ChainedModuleScrollStage stage = Instantiate(checkpointTemplate);
                stage.transform.SetParent(stageTemplate.transform.parent.transform, false);
                stage.transform.localPosition = new Vector3(0, 0, 0);
                stage.Initialize(_chainedMacht, stageIdx, hasPlay, _calledFromMainWindow, _hqLevel);
                garbage.Add(stage.gameObject);
                stripOffset += CHECKPOINT_WIDTH;
            }

            // The position is recorded after the marker's width is added, so it refers to the
            // strip's extent including this marker.
            AddStagePosition(stripOffset, stageIdx);
            if (_chainedMacht.stages[stageIdx].matchMode != MatchMode.CHAINED &&
                _chainedMacht.stages[stageIdx].matchMode != MatchMode.OBJECTIVE &&
                _chainedMacht.stages[stageIdx].matchMode != MatchMode.RANDOM)
            {
                bool roundPlayed = false;

                int roundNum = _chainedMacht.stages[stageIdx].GetRoundsCount(true, _hqLevel);

                for (int roundIdx = 0; roundIdx < roundNum; roundIdx++)
                {
                    // A round is played when it comes before the current round of the current
                    // stage, or, from the main window, when its stage is the one just before the
                    // current; the bar is also lit for any stage already passed.
                    if (currentStage == stageIdx && roundIdx < currentRound ||
                        calledFromMainWindow && currentStage - 1 == stageIdx)
                    {
                        roundPlayed = true;
                    }
                    else
                    {
                        roundPlayed = false;
                    }

                    roundTemplate.gameObject.SetActive(true);
                    ChainedModuleScrollBar bar = Instantiate(roundTemplate);
                    bar.transform.SetParent(barTemplate.transform.parent.transform, false);
                    bar.transform.localPosition = new Vector3(0, 0, 0);
                    bar.Initialize(roundPlayed || currentStage > stageIdx);
                    garbage.Add(bar.gameObject);
                    stripOffset += ROUND_BAR_WIDTH;
                }
            }

            // Connector bars appear only after objective or random stages that have a following
            // stage; they are lit once that stage lies before the current one.
            if (_chainedMacht.ThereIsAnotherStage(stageIdx, _hqLevel))
            {
                if (_chainedMacht.stages[stageIdx].matchMode == MatchMode.OBJECTIVE ||
                    _chainedMacht.stages[stageIdx].matchMode == MatchMode.RANDOM)
                {
                    barTemplate.gameObject.SetActive(true);
                    ChainedModuleScrollBar bar = Instantiate(barTemplate);
                    bar.transform.SetParent(barTemplate.transform.parent.transform, false);
                    bar.transform.localPosition = new Vector3(0, 0, 0);
                    //last case is to show all levels unlocked when we play any stage (not the last one).
                    bar.Initialize(stageIdx < currentStage && stageIdx != 0 || stageIdx < currentStage);
                    garbage.Add(bar.gameObject);
                    stripOffset += BAR_WIDTH;
                }
            }
        }

        //Hide the templates from behind the mask
        roundTemplate.gameObject.SetActive(false);
        barTemplate.gameObject.SetActive(false);
        checkpointTemplate.gameObject.SetActive(false);
        stageTemplate.gameObject.SetActive(false);

        //Move the end grey bar
        finalBar.transform.SetAsLastSibling();

        // For the end entry, Count + 1 exceeds 1 once any stage was added, so it gets a real
        // offset; with no stages it maps to 0.
        AddStagePosition(stripOffset, stagesPosition.Count + 1);

        // Relies on stagesPosition filled above; Initialize always adds at least the end entry.
        CenterInCurrentStage(_stage);
    }

    /// <summary>
    /// Delete all generated bars
    /// </summary>
    public void ResetModule()
    {
        // Unity destroys the objects at the end of the frame, but the list is cleared at once.
        for (int i = 0; i < garbage.Count; i++)
            Destroy(garbage[i]);
        garbage.Clear();
    }

    public void AddStagePosition(int _position, int _stageNumber)
    {
        // Offset is half the grandparent's width plus 70. For example, width 800 and stripOffset -500
        // give 400 + 70 - 500 = -30. Stage numbers 0 and 1 map to 0.
        float barLength = transform.parent.transform.parent.GetComponent<RectTransform>().rect.width;
        barLength /= 2.0f;
        barLength += 70;

        if (_stageNumber > 1)
        {
            stagesPosition.Add(_position + barLength);
        }
        else
        {
            stagesPosition.Add(0);
        }
    }

    public void CenterInCurrentStage(int _stageNumber)
    {
        RectTransform moveTo = stageTemplate.transform.parent.GetComponent<RectTransform>();
        float position = 0;
        // Stage numbers past the end clamp to the last recorded entry, the strip end.
        if (_stageNumber >= stagesPosition.Count)
        {
            position = stagesPosition[stagesPosition.Count - 1];
        }
        else
        {
            position = stagesPosition[_stageNumber];
        }

        // Only x changes; the container keeps its current anchored y.
        moveTo.anchoredPosition = new Vector2(position,
            stageTemplate.transform.parent.GetComponent<RectTransform>().anchoredPosition.y);
    }
}
