// Engine stand-in (not Unity): the log viewer plug-in's Reporter component (settings as data, nothing drawn).
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public int numOfCircleToShow = 1;
    public bool show;

    public void SetSleep(bool sleep) { enabled = !sleep; }
}
