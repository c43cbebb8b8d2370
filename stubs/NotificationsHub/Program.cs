// Stand-in for the discovery server's change-notification hub: a SignalR hub at /hub/notifications on
// loopback (default http://127.0.0.1:5099, or --urls). Every change posted to /send (query "sender", body:
// the change record) is broadcast to all connected clients as the hub message "SendToAll" with
// { data, sender }. It prints each connection with its caller and authentication headers, and each change sent.
using Microsoft.AspNetCore.SignalR;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://127.0.0.1:5099");
}
builder.Services.AddSignalR();
var app = builder.Build();
app.MapHub<NotificationsHub>("/hub/notifications");
app.MapPost("/send", async (HttpRequest request, IHubContext<NotificationsHub> hub) =>
{
    string sender = request.Query["sender"];
    string data = await new StreamReader(request.Body).ReadToEndAsync();
    await hub.Clients.All.SendAsync("SendToAll", new { data, sender });
    Console.WriteLine("sent to {0} client(s): {1} from {2}", NotificationsHub.Connected, data, sender);
    return Results.Text(string.Format("sent to {0} client(s)\n", NotificationsHub.Connected));
});
app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("notifications hub listening on {0}/hub/notifications", string.Join(", ", app.Urls)));
app.Run();

class NotificationsHub : Hub
{
    private static int s_Connected;

    public static int Connected => s_Connected;

    public override Task OnConnectedAsync()
    {
        var request = Context.GetHttpContext()?.Request;
        Interlocked.Increment(ref s_Connected);
        Console.WriteLine("connected: caller {0}, auth {1} byte(s)", request?.Headers["X-Discovery-Caller"].ToString(),
            Convert.FromBase64String(request?.Headers["X-Discovery-Auth"].ToString() ?? string.Empty).Length);
        return base.OnConnectedAsync();
    }

    public override Task OnDisconnectedAsync(Exception exception)
    {
        Interlocked.Decrement(ref s_Connected);
        Console.WriteLine("disconnected: {0}", Context.ConnectionId);
        return base.OnDisconnectedAsync(exception);
    }
}
