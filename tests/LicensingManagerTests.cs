/*
 * Calls createLicenseRequestFile with temporary paths, checking the XML written on success and the
 * false result when saving fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Xml.Linq;
using Licensing;
using Xunit;

public class LicensingManagerTests
{
    [Fact]
    public void CreateLicenseRequestFileWritesEachValueAndAnAdapterAddress()
    {
        // A fresh GUID name avoids clashes, and the finally block removes the file.
        string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        string[] values = { "Acme Ltd", "admin@example.com", "host", "Production", "Standard", "5", "False" };
        try
        {
            Assert.True(new LicensingManager().createLicenseRequestFile(values[0], values[1], values[2], values[3], values[4], values[5], values[6], fileName));

            // The first seven child elements must match the arguments in order, and the eighth
            // must be the first adapter address.
            string[] written = XDocument.Load(fileName).Root.Elements().Select(element => element.Value).ToArray();
            Assert.Equal(values, written.Take(values.Length));
            string[] adapters = NetworkInterface.GetAllNetworkInterfaces().Select(adapter => adapter.GetPhysicalAddress().ToString()).ToArray();
            Assert.Contains(written[values.Length], adapters);
            Assert.NotEmpty(written[values.Length]);
        }
        finally
        {
            File.Delete(fileName);
        }
    }

    [Fact]
    public void CreateLicenseRequestFileReturnsFalseForAMissingFolder()
    {
        // The random folder is never created, so saving fails and the method returns false.
        string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "LicenseRequest.xml");

        Assert.False(new LicensingManager().createLicenseRequestFile("Acme Ltd", "admin@example.com", "host", "Production", "Standard", "5", "False", fileName));
        Assert.False(File.Exists(fileName));
    }
}
