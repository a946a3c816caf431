namespace MVC
{
    /// <summary>
    /// Tells a listener how to read ModelEvent.value: the data size, an updated item, the threat
    /// total, or the text sent when no scan server answers.
    /// </summary>
    public enum EventType
    {
        SERVERS_COUNT_EVENT,
        NEW_COUNT_EVENT,
        THREAT_EVENT,
        NO_SERVERS_EVENT
    }
}
