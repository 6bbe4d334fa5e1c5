using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Xml.Linq;

namespace Licensing
{
    // Writes the license request that the user sends in by email: plain XML holding the form's
    // values and the physical (MAC) address of each network adapter of this machine.
    public class LicensingManager
    {
        public bool createLicenseRequestFile(string companyName, string email, string computerName, string serverType, string productType, string userCount, string unlimitedUsers, string fileName)
        {
            string[] physicalAddresses = NetworkInterface.GetAllNetworkInterfaces()
                .Select(adapter => adapter.GetPhysicalAddress().ToString())
                .Where(address => address.Length > 0)
                .ToArray();
            // Without an adapter address the license can't be tied to this machine.
            if (physicalAddresses.Length == 0)
                return false;

            XDocument request = new XDocument(new XElement("LicenseRequest",
                new XElement("CompanyName", companyName),
                new XElement("Email", email),
                new XElement("ComputerName", computerName),
                new XElement("ServerType", serverType),
                new XElement("ProductType", productType),
                new XElement("UserCount", userCount),
                new XElement("UnlimitedUsers", unlimitedUsers),
                physicalAddresses.Select(address => new XElement("PhysicalAddress", address))));
            try
            {
                request.Save(fileName);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
