/// <summary>
/// Events of TaskManager.OnEvent: the quest run, its tracked title, description and highlight, and
/// the extended quest data from the server.
/// </summary>
public enum TASK_TYPE_EVENT
{
    RUN,
    TASK_TITLE,
    TASK_DESCRIPTION,
    TASK_HIGHLIGHT,
    TASKEX,
}
