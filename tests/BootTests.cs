/*
 * Checks the client's start-up from the Loader scene against the test server: a matching version
 * reaches the Lobby, a newer one downloads and saves a build, and failed requests show messages
 * without quitting on their own. The bulletin tests check that an active bulletin scrolls and an
 * inactive one stays hidden. Boot touches the server instance, calls Play.Fresh and loads Loader,
 * and each test then polls with Play.Until for a scene or a screen text. Tests that change shared
 * settings put them back in finally blocks so later tests start from the defaults: the server
 * version, the GameSettings hosts and the TEMP variable.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        // The Loader scene after a fresh start, with the server stand-in up.
        static void Boot()
        {
            _ = TestServer.Instance;
            Play.Fresh();
            Host.LoadScene("Loader");
        }

        [Fact]
        public void SameVersionLoadsTheLobby()
        {
            Boot();
            Play.Until(() => Host.CurrentScene == "Lobby", "the Lobby scene");
            Assert.NotNull(Host.Find("LoginPanel"));
            Assert.NotNull(Host.Find("AssetLoader"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void NewerVersionDownloadsAndSavesTheBuild()
        {
            var server = TestServer.Instance;
            // The saved build is expected under the TEMP folder, so TEMP is pointed at a new empty
            // folder the test can read and delete; the old value is kept so it can be restored.
            string dir = Directory.CreateTempSubdirectory("boot-update-").FullName, temp = Environment.GetEnvironmentVariable("TEMP");
            Environment.SetEnvironmentVariable("TEMP", dir);
            // Application.version is 1.0, so a server version of 2.0 makes the client treat its
            // build as out of date.
            server.Settings.Version = "2.0";
            try
            {
                Boot();
                string file = Path.Combine(dir, Application.productName + ".exe");
                Play.Until(() => Host.ScreenTexts().Contains("Saved in disk"), "the update saved", 60);
                Assert.StartsWith("stand-in build " + GameSettings.Instance.buildName + " version 2.0", File.ReadAllText(file));
                Assert.Equal("Loader", Host.CurrentScene);
                // Starting the saved file is not possible here: it is not a program.
                Assert.All(Host.Exceptions, e => Assert.IsType<System.ComponentModel.Win32Exception>(e));

                // A download that fails is shown, not saved or started.
                File.Delete(file);
                string download = GameSettings.Instance.downloadHost;
                // Local port 1 is used so that the download request fails to connect, which the
                // checks below rely on.
                GameSettings.Instance.downloadHost = "127.0.0.1:1";
                try
                {
                    Boot();
                    Play.Until(() => Host.ScreenTexts().Any(t => t.StartsWith("Download failed")), "the failed download", 60);
                    Assert.False(File.Exists(file));
                    Assert.False(Host.QuitRequested);
                    Assert.Empty(Host.Exceptions);
                }
                finally { GameSettings.Instance.downloadHost = download; }
            }
            finally
            {
                server.Settings.Version = "1.0";
                Environment.SetEnvironmentVariable("TEMP", temp);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void FailedVersionRequestShowsTheDialogAndQuitQuits()
        {
            _ = TestServer.Instance;
            string host = GameSettings.Instance.serverHost;
            GameSettings.Instance.serverHost = "127.0.0.1:1";
            try
            {
                Boot();
                Play.Until(() => Host.ScreenTexts().Contains("Error connecting to the server"), "the dialog");
                // Running on after the dialog appears lets the checks below confirm that the
                // client stays in Loader and does not open the update panel.
                Host.Run(2);
                Assert.Equal("Loader", Host.CurrentScene);
                Assert.False(Host.Find("UpdatePanel").activeSelf);
                Assert.Empty(Host.Exceptions);
                Assert.True(Host.Click(Host.Find("Quit")));
                Assert.True(Host.QuitRequested);
            }
            finally
            {
                GameSettings.Instance.serverHost = host;
            }
        }

        [Fact]
        public void ActiveBulletinScrollsItsMessage()
        {
            Play.Lobby();
            var text = Host.Find("BulletinText").transform;
            Play.Until(() => Host.ScreenTexts().Contains(TestServer.Instance.Settings.BulletinMessage), "the bulletin");
            float x = text.localPosition.x;
            Host.Run(1);
            // A smaller x after running means the text has moved to the left.
            Assert.True(text.localPosition.x < x);
        }

        [Fact]
        public void InactiveBulletinHidesTheTicker()
        {
            Play.WithServer(s => s.BulletinActive = false, () =>
            {
                Play.Lobby();
                var bulletin = Host.Find("Bulletin").GetComponent<BulletinController>();
                Play.Until(() => bulletin.text.text == TestServer.Instance.Settings.BulletinMessage, "the bulletin message");
                // The message reached the Text component, yet it is not among the texts shown on
                // screen.
                Assert.DoesNotContain(TestServer.Instance.Settings.BulletinMessage, Host.ScreenTexts());
            });
        }
    }
}
