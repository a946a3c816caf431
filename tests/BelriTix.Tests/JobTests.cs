using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BelriTix.DataModel;
using MVC;
using Xunit;

namespace BelriTix.Tests
{
    /// <summary>
    /// One scan server is shared by every test in this class.
    /// </summary>
    public class JobTests : IClassFixture<ScanServer>
    {
        private readonly ScanServer server;

        public JobTests(ScanServer _server)
        {
            server = _server;
        }

        [Fact]
        public void StartShowsTheLanguageFileTextsAndNamesTheTreeAfterTheModel()
        {
            // Fresh app data per test, so a language saved by another test cannot change these
            // texts.
            AppData.Install(server.Address);
            DefaultModel model = new DefaultModel();
            using (DefaultView view = Views.Open(model))
            {
                Assert.Equal("BelriTix Privacy Scanner", view.Text);
                Assert.Equal("Privacy scan", Views.Find<Button>(view, "btnScanPage").Text);
                Assert.Equal("Scan computer", Views.Find<Button>(view, "btnWelcomeScan").Text);
                Assert.Equal("Your computer has not been scanned yet.", Views.Find<Label>(view, "lblRaport").Text);
                Assert.Equal("English", Views.Find<ComboBox>(view, "boxLanguage").SelectedItem);

                TreeView tree = Views.Find<TreeView>(view, "treeResult");
                // Reads the private field named "data"; renaming that field breaks this test.
                List<DataItem> items = (List<DataItem>)typeof(DefaultModel).GetField("data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(model);
                List<DataItem> all = new List<DataItem>(items);
                foreach (DataItem item in items)
                    if (item is Category)
                        all.AddRange(((Category)item).GetProperties());
                foreach (DataItem item in all)
                    Assert.Single(tree.Nodes.Find(item.GetName(), true));
                Assert.Equal("Internet connection:", tree.Nodes["IsOnline"].Text);
            }
        }

        [Fact]
        public void NavigationButtonsShowTheirPages()
        {
            AppData.Install(server.Address);
            using (DefaultView view = Views.Open(new DefaultModel()))
            {
                Views.Find<Button>(view, "btnScanPage").PerformClick();
                Assert.True(Views.Find<Panel>(view, "pnlScan").Visible);
                Assert.False(Views.Find<Panel>(view, "pnlWelcome").Visible);

                Views.Find<Button>(view, "btnBasePage").PerformClick();
                Assert.True(Views.Find<Panel>(view, "pnlBasic").Visible);
                Assert.False(Views.Find<Panel>(view, "pnlScan").Visible);

                Views.Find<Button>(view, "btnAdvancedPage").PerformClick();
                Assert.True(Views.Find<Panel>(view, "pnlAdv").Visible);
                Assert.False(Views.Find<Panel>(view, "pnlBasic").Visible);
            }
        }

        [Fact]
        public void ScanFillsTheTreeAndReportsTheThreatTotal()
        {
            AppData.Install(server.Address);
            DefaultModel model = new DefaultModel();
            // Taken from the events, so the assertions follow whatever the model reports instead
            // of fixed numbers.
            object size = null, threats = null;
            model.OnChange += evt =>
            {
                if (evt.key == EventType.SERVERS_COUNT_EVENT) size = evt.value;
                if (evt.key == EventType.THREAT_EVENT) threats = evt.value;
            };
            using (DefaultView view = Views.Open(model))
            {
                Views.Scan(view);

                TreeView tree = Views.Find<TreeView>(view, "treeResult");
                Label report = Views.Find<Label>(view, "lblRaport");
                // The progress bar's maximum must equal the count from SERVERS_COUNT_EVENT.
                Assert.Equal(size, Views.Find<ProgressBar>(view, "barProgress").Maximum);
                Assert.EndsWith(" 127.0.0.1", tree.Nodes.Find("ip", true)[0].Text);
                Assert.Equal("System privacy (threats: 3)", tree.Nodes["OSPrivacy"].Text);
                // A category with threats shows its count in the label and turns red.
                Assert.Equal(Color.Red, tree.Nodes["OSPrivacy"].ForeColor);
                Assert.Equal("Newest BelriTix version: not installed", tree.Nodes["NewestCyteno"].Text);
                // The report joins its lines with "\n", not Environment.NewLine.
                Assert.Equal("Threats found: " + threats + "\nPress Fix to protect yourself.", report.Text);
                Assert.Equal(Color.Red, report.ForeColor);
                Assert.True(Views.Find<Button>(view, "btnFix").Enabled);
            }
        }

        [Fact]
        public void ScanWithNoServerReportsNoServers()
        {
            // A freshly freed port has no listener, so no configured server is online.
            AppData.Install("127.0.0.1:" + AppData.FreePort());
            using (DefaultView view = Views.Open(new DefaultModel()))
            {
                Views.Scan(view);

                Label report = Views.Find<Label>(view, "lblRaport");
                Assert.Equal("No scan server is online. Try again later.", report.Text);
                Assert.Equal(Color.Red, report.ForeColor);
                // Fix stays disabled when no scan could run.
                Assert.False(Views.Find<Button>(view, "btnFix").Enabled);
            }
        }

        /// <summary>
        /// Mono here cannot open a URL with Process.Start, so the click ends in its Win32Exception.
        /// </summary>
        [Fact]
        public void FixHandsTheFixWebsiteToProcessStart()
        {
            AppData.Install(server.Address);
            using (DefaultView view = Views.Open(new DefaultModel()))
            {
                Button fix = Views.Find<Button>(view, "btnFix");
                // Enabled by hand so the click handler runs without a scan first.
                fix.Enabled = true;
                Win32Exception error = Assert.Throws<Win32Exception>(() => fix.PerformClick());
                // Checks that the exception came from the click handler and not from setup.
                Assert.Contains("btnFix_Click", error.StackTrace);
            }
        }

        [Fact]
        public void ChangingLanguageRelabelsTheWindowAndIsKept()
        {
            AppData.Install(server.Address);
            using (DefaultView view = Views.Open(new DefaultModel()))
            {
                ComboBox languages = Views.Find<ComboBox>(view, "boxLanguage");
                languages.SelectedItem = "Polish";
                // Setting SelectedItem in code does not raise SelectionChangeCommitted, so the
                // protected handler is invoked as a user's choice would.
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(languages, new object[] { EventArgs.Empty });

                Assert.Equal("Skaner prywatności BelriTix", view.Text);
                Assert.Equal("Skanuj prywatnosc", Views.Find<Button>(view, "btnScanPage").Text);
                Assert.Equal("Napraw", Views.Find<Button>(view, "btnFix").Text);
                Assert.Equal("Podłączenie do Internetu:", Views.Find<TreeView>(view, "treeResult").Nodes["IsOnline"].Text);
            }
            // Read after the window is disposed, so the choice must already be written to the
            // settings file.
            Assert.Equal("Polish", LanguageManager.InitLanguage());
        }
    }
}
