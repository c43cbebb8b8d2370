namespace Brimerel.TriPlusII.Interfaces
{
    using System;

    /// <summary>Who hears an event: the sampler's own windows, or the editor (host) outside them.</summary>
    public enum eEventType
    {
        Internal,
        External,
    }

    public class TriPlusEventArgs : EventArgs
    {
        public TriPlusEventArgs(eEventType type, string name, object data)
        {
            Type = type;
            Name = name;
            Data = data;
        }

        public eEventType Type { get; private set; }
        /// <summary>The event's name (it ends with the instrument and view the event is meant for).</summary>
        public string Name { get; private set; }
        public object Data { get; private set; }
    }

    /// <summary>The events the sampler's pages publish to whoever subscribed (the editor that hosts them).</summary>
    public static class EventUtility
    {
        public static event EventHandler<TriPlusEventArgs> EventPublished;

        public static void PublishEvent(object sender, eEventType type, string name, object data)
        {
            EventHandler<TriPlusEventArgs> handler = EventPublished;
            if (handler != null)
                handler(sender, new TriPlusEventArgs(type, name, data));
        }
    }
}
