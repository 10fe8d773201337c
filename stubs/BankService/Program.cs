// Stand-in for the bank's online service (stubs/BankService). The real service can't be had; this
// small ASP.NET Core host answers the endpoints the app calls, from an in-memory bank seeded from
// bank.json. Run: dotnet run --project stubs/BankService -- --urls http://127.0.0.1:5080
// and point the app at it with RALRELIA_SERVICE_URI=http://127.0.0.1:5080/
// Options: --seed <file> (another data file), --maintenance true (every endpoint answers 503),
// --session-minutes <n> (idle time before a session expires; the data file says 15).
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace BankService
{
    public static class Program
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        private static readonly System.Globalization.CultureInfo UsCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");

        public static void Main(string[] args)
        {
            var app = Build(args);
            app.Start();
            Console.WriteLine($"[bank] bank service stand-in listening on {string.Join(", ", app.Urls)}");
            app.WaitForShutdown();
        }

        /// <summary>
        /// Builds the service (not started). Tests start it in-process with StartAsync.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ContentRootPath = AppContext.BaseDirectory,
            });
            builder.Logging.ClearProviders();
            builder.Logging.AddSimpleConsole();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);

            var urls = builder.Configuration["urls"];
            builder.WebHost.UseUrls(string.IsNullOrWhiteSpace(urls) ? DefaultUrl : urls);

            var bank = BankStore.Load(builder.Configuration["seed"]);
            bank.Maintenance = string.Equals(builder.Configuration["maintenance"], "true", StringComparison.OrdinalIgnoreCase);
            if (int.TryParse(builder.Configuration["session-minutes"], out var minutes))
            {
                bank.SessionMinutes = minutes;
            }
            builder.Services.AddSingleton(bank);
            builder.Services.AddSingleton(new Sessions(() => bank.SessionMinutes));

            var app = builder.Build();

            // The app writes some paths with a trailing slash ("profile/email/list/"), others without.
            // Amounts in the service's messages are written as the bank writes them.
            app.Use((context, next) =>
            {
                System.Globalization.CultureInfo.CurrentCulture = UsCulture;
                var path = context.Request.Path.Value;
                if (path != null && path.Length > 1 && path.EndsWith("/"))
                {
                    context.Request.Path = new PathString(path.TrimEnd('/'));
                }
                return next(context);
            });
            app.UseRouting();

            AuthenticationEndpoints.Map(app);
            AnnounceEndpoints.Map(app);
            AccountEndpoints.Map(app);
            CredentialEndpoints.Map(app);
            TransferEndpoints.Map(app);
            PaymentEndpoints.Map(app);
            DepositEndpoints.Map(app);
            DebitCardEndpoints.Map(app);
            StatementEndpoints.Map(app);
            ContactEndpoints.Map(app);
            P2pEndpoints.Map(app);
            LocationEndpoints.Map(app);
            CreditScoreEndpoints.Map(app);
            WesternUnionEndpoints.Map(app);
            return app;
        }

        /// <summary>
        /// Builds and starts the service on the given address, for tests and hosts that run it in-process.
        /// </summary>
        public static async Task<WebApplication> StartAsync(string url = DefaultUrl, params string[] args)
        {
            var all = new string[args.Length + 2];
            all[0] = "--urls";
            all[1] = url;
            args.CopyTo(all, 2);
            var app = Build(all);
            await app.StartAsync();
            return app;
        }

        /// <summary>The bank an in-process service works on.</summary>
        public static BankStore Bank(this WebApplication app) => app.Services.GetRequiredService<BankStore>();
    }
}
