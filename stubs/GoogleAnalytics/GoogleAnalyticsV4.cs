// Stand-in for the Google Analytics v4 plugin (not available here, nothing is sent): each event
// is appended as a line `category/action/label` to analytics.log in the PlayerPrefs file's folder.
using System.IO;
using UnityEngine;

public class GoogleAnalyticsV4
{
    /// <summary>
    /// In the plugin, instance is set when its MonoBehaviour wakes and is null until then; here it
    /// exists from the start.
    /// </summary>
    public static readonly GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public void LogEvent(EventHitBuilder builder)
    {
        string folder = Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath));
        string line = builder.GetEventCategory() + "/" + builder.GetEventAction() + "/" + builder.GetEventLabel();
        File.AppendAllText(Path.Combine(folder, "analytics.log"), line + "\n");
    }
}

public class EventHitBuilder
{
    private string eventCategory = string.Empty;
    private string eventAction = string.Empty;
    private string eventLabel = string.Empty;

    public EventHitBuilder SetEventCategory(string eventCategory)
    {
        this.eventCategory = eventCategory ?? string.Empty;
        return this;
    }

    public string GetEventCategory()
    {
        return eventCategory;
    }

    public EventHitBuilder SetEventAction(string eventAction)
    {
        this.eventAction = eventAction ?? string.Empty;
        return this;
    }

    public string GetEventAction()
    {
        return eventAction;
    }

    public EventHitBuilder SetEventLabel(string eventLabel)
    {
        this.eventLabel = eventLabel ?? string.Empty;
        return this;
    }

    public string GetEventLabel()
    {
        return eventLabel;
    }
}
