// Stand-in for the game's server host: serves the hub "garvoVoGamePXWHub" at /garvoVoGamePXWHub on the
// loopback URL given on the command line (default http://127.0.0.1:5180); tests start it in-process.
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    /// <summary>
    /// Builds, starts and stops the server stand-in.
    /// </summary>
    public static class GameServerHost
    {
        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:5180";
            WebApplication app = Start(url);
            Console.WriteLine("Game server stand-in listening on " + url + "/garvoVoGamePXWHub");
            app.WaitForShutdown();
        }

        /// <summary>
        /// Starts the server on the given URL (e.g. http://127.0.0.1:5180) and returns it running.
        /// </summary>
        public static WebApplication Start(string url)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            builder.Services.AddSignalR().AddNewtonsoftJsonProtocol();
            WebApplication app = builder.Build();
            app.MapHub<garvoVoGamePXWHub>("/garvoVoGamePXWHub");
            app.Start();
            return app;
        }

        public static void Stop(WebApplication app)
        {
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }
}
