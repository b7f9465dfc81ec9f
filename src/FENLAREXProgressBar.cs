using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on a Slider and follows a task's progress, frame by frame, from 0 to 1.
/// </summary>
public class FENLAREXProgressBar : MonoBehaviour
{
    private Slider slider;
    private Task<TaskTypes> task;

    /// <summary>
    /// Binds the bar to _task, which _source runs.
    /// </summary>
    public void InitBar(Building _source, Task<TaskTypes> _task)
    {
        slider = GetComponent<Slider>();
        task = _task;
        slider.value = task.GetProgress();
    }

    void Update()
    {
        if (task != null)
        {
            slider.value = task.GetProgress();
        }
    }
}
