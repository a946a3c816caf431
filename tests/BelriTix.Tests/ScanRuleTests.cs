using System;
using System.Net;
using System.Net.Sockets;
using BelriTix.DataModel;
using Xunit;

namespace BelriTix.Tests
{
    public class ScanRuleTests : IClassFixture<ScanServer>
    {
        private readonly APIHandler handler;

        public ScanRuleTests(ScanServer server)
        {
            // xUnit builds a new instance per test, so app data is reinstalled before each one.
            AppData.Install(server.Address);
            handler = new APIHandler();
        }

        [Fact]
        public void UpdateTakesALocalProbeBeforeAskingTheServer()
        {
            Property login = new Property("LoginName");
            // A null handler works here because LoginName is read locally and never reaches the
            // server.
            login.Update(null);
            Assert.Equal(Environment.UserName, login.GetValue());

            Property ip = new Property("ip");
            ip.Update(handler);
            Assert.Equal("127.0.0.1", ip.GetValue());
            Assert.Equal(1, ip.GetThreatCount());
        }

        [Fact]
        public void AnEmptyServerAnswerClearsTheThreatCount()
        {
            // Port 5900 must be free on this machine, or Start throws.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 5900);
            listener.Start();
            Property ports = new Property("ports");
            ports.Update(handler);
            Assert.Contains("5900", ports.GetValue());
            Assert.Equal(1, ports.GetThreatCount());

            listener.Stop();
            ports.Update(handler);
            // Once the port closes, the empty answer must reset both the value and the count to
            // zero.
            Assert.Equal("", ports.GetValue());
            Assert.Equal(0, ports.GetThreatCount());
        }

        [Fact]
        public void KeysOutsideTheApiAreRefusedAndMockKeysAskPorts()
        {
            Assert.Throws<NotSupportedException>(() => handler.HandleRequest("weather"));
            Property weather = new Property("weather");
            weather.Update(handler);
            // Update does not pass on the NotSupportedException; the value just stays null.
            Assert.Null(weather.GetValue());
            // The mock key "virus" gets the same answer as "ports".
            Assert.Equal(handler.HandleRequest("ports"), handler.HandleRequest("virus"));
        }

        [Fact]
        public void CategorySumsItsChildrensThreats()
        {
            Category category = new Category("OSPrivacy");
            category.AddProperty(new Property("LoginName"));
            category.AddProperty(new Property("MachineName"));
            category.AddProperty(new Property("NewestCyteno"));
            foreach (DataItem item in category.GetProperties())
                item.Update(handler);
            // The children must be updated first because the category sums their counts: the three
            // give 2 threats, and GetDataSize counts the 3 children.
            category.Update(handler);
            Assert.Equal(2, category.GetThreatCount());
            Assert.Equal("2", category.GetValue());
            Assert.Equal(3, category.GetDataSize());
        }
    }
}
