namespace Brimerel.Torrerix.Discovery.Data.Shared
{
    /// <summary>
    /// What the notifications hub broadcasts for a change: the change record and its sender.
    /// </summary>
    public class NotificationMessage
    {
        public string Data { get; set; }

        public string Sender { get; set; }
    }
}
