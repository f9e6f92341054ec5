using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.DataTransfer;
using Xunit;

public class JobTests
{
    [Fact]
    public void J1_ProxyStartsThePluginBesideIt()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host(logon: false))
                Assert.Equal(1, host.PluginCount);
        });
    }
}
