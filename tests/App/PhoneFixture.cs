using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Tests.App
{
    /// <summary>
    /// The bank service stand-in, started once on a free loopback port; the app reads its address from
    /// RALRELIA_SERVICE_URI as the start script sets it.
    /// </summary>
    public sealed class PhoneFixture : IDisposable
    {
        public PhoneFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string url = "http://127.0.0.1:" + port;
            Environment.SetEnvironmentVariable("RALRELIA_SERVICE_URI", url + "/");
            Environment.SetEnvironmentVariable("RALRELIA_DATA", Path.Combine(Path.GetTempPath(), "ralrelia-tests-" + Guid.NewGuid().ToString("N")));
            Service = BankService.Program.StartAsync(url).GetAwaiter().GetResult();
        }

        public WebApplication Service { get; }

        /// <summary>
        /// A new phone running the app from its start.
        /// </summary>
        public Phone.Host StartPhone(out string screen)
        {
            var phone = new Phone.Host();
            screen = phone.Start();
            return phone;
        }

        /// <summary>
        /// A new phone with alice signed in as the app joins it (password, her security question,
        /// the biometrics offer skipped), showing the accounts overview.
        /// </summary>
        public Phone.Host SignIn(out string screen)
        {
            var phone = StartPhone(out _);
            phone.Do("type Login_Username alice");
            phone.Do("type Login_Password Spring#2024");
            screen = phone.Do("tap LoginButton");
            if (screen.Contains("== SecurityChallengeEntryPage"))
            {
                phone.Do("type SecurityChallengeEntryPage_AnswerTextBox " + (screen.Contains("first pet") ? "biscuit" : "tucson"));
                screen = phone.Do("tap SecurityChallengeEntryPage_LoginButton");
            }

            if (screen.Contains("== ActivateBioMetricsCSPage"))
            {
                screen = phone.Do("tap SkipButtonText");
            }

            Assert.Contains("== AccountOverviewPage", screen);
            return phone;
        }

        public static string Money(decimal value) => value.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// The app formats amounts with the neutral "en" culture: "$" on a phone, "¤" in ICU's data here.
        /// </summary>
        public static string Dollars(string screen) => screen.Replace("¤", "$");

        public void Dispose()
        {
            Service.StopAsync().GetAwaiter().GetResult();
        }
    }

    [CollectionDefinition("Phone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture>
    {
    }
}
