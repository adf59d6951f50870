/*
 * Drives the settings page through AppSession's scripted commands. Each test signs in at a
 * station, opens settings from the hub, changes switches or fields and checks the screen text.
 * OpenSettings returns the sign-in output joined with the output of the two taps, so a caller can
 * assert that the page was reached.
 */
using Xunit;

namespace LansaTec.Tests
{
    [Collection("app")]
    public class SettingsTests
    {
        static string OpenSettings(AppSession app) => app.SignInAtStation() + app.Do("tap Image", "tap Settingslabel");

        [Fact]
        public void ScanTableSetChangesWhatTheHubOffers()
        {
            using var app = new AppSession();
            Assert.Contains("[screen] SettingsPage", OpenSettings(app));

            // Tapping scan on settings and going back must turn the hub's table button into "Scan
            // Table".
            var hub = app.Do("tap scan", "back", "screen");

            Assert.Contains("#ButtonTables \"Scan Table\"", hub);
        }

        [Fact]
        public void TipSlotsMustBeANumberFromOneToFour()
        {
            using var app = new AppSession();
            OpenSettings(app);
            // Tips are switched on after payments, and the tip-slot field is checked only after
            // that.
            app.Do("tap allowpayment", "tap allowtips");

            // 7 is outside 1 to 4 and "two" is not a number; each alert is answered OK before the
            // next entry.
            Assert.Contains("You cant have 0 Tips slot or more than 4", app.Do("type MaxTips 7", "answer OK"));
            Assert.Contains("Add valid number For Maximum Slots for Tips", app.Do("type MaxTips two", "answer OK"));
            var page = app.Do("type MaxTips 2", "screen");

            // Removing "\r" lets the newline right after #TipsSlot2 match on any line ending,
            // showing that slot 2 is not marked hidden while slot 3 is.
            Assert.Contains("#TipsSlot2\n", page.Replace("\r", ""));
            Assert.Contains("#TipsSlot3 [hidden]", page);
        }

        [Fact]
        public void SwitchesShowTheirThumbAndSaveReachesTheServer()
        {
            using var app = new AppSession();
            OpenSettings(app);

            // Turning the payment switch on must render it on, both natively and with the green
            // thumb colour.
            Assert.Contains("#allowpayment [on] (native on, thumb #FF209C44", app.Do("tap allowpayment", "screen"));
            var saved = app.Do("tap ShowStock", "tap Save", "screen");

            Assert.DoesNotContain("[alert]", saved);
            Assert.Contains("#FrameSave [hidden]", saved);
        }

        [Fact]
        public void NumberFieldsLeftEmptyOrWithLettersKeepTheirValue()
        {
            using var app = new AppSession();
            OpenSettings(app);

            // Letters, an empty entry and junk must leave the earlier values 197, 200, 100 and 0
            // in place, with no crash.
            var page = app.Do("type Position abc", "type Width", "type Height x", "type delay y", "screen");

            Assert.DoesNotContain("[crash]", page);
            foreach (var kept in new[] { "#Position \"197\"", "#Width \"200\"", "#Height \"100\"", "#delay \"0\"" })
                Assert.Contains(kept, page);
        }
    }
}
