/*
 * Drives the GenerateRequest form through controls looked up by name and checks what it shows. The
 * first test checks the start-up state: product types from productTypes.xml, the Production server
 * type and this machine's host name. The theory fills every field with a valid value, spoils one,
 * then clicks OK. A timer records and closes every other open window, because a modal box shown
 * during the click would otherwise block the test.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using WindowsFormsApplication1;
using Xunit;

// Mono's Windows Forms breaks when forms are made on two threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GenerateRequestTests
{
    /// <summary>
    /// Looks only at the form's direct children by Name, so a control nested in another container
    /// is not found.
    /// </summary>
    static T Find<T>(Form form, string name) where T : Control
    {
        return (T)form.Controls[name];
    }

    [Fact]
    public void StartListsProductTypesWithProductionAndHostNameSelected()
    {
        using (GenerateRequest form = new GenerateRequest())
        {
            // The combo box must hold these values in the same order as the file.
            IEnumerable<string> productTypes = XDocument.Load("productTypes.xml").Descendants("productType").Select(element => element.Value);
            Assert.Equal(productTypes, Find<ComboBox>(form, "comboBoxProductType").Items.Cast<string>());
            Assert.Equal("Production", Find<ComboBox>(form, "comboBoxServerType").SelectedItem);
            Assert.Equal(Dns.GetHostName(), Find<TextBox>(form, "textBoxComputerName").Text);
        }
    }

    // Each case leaves one field wrong: the click shows that field's message (or the declined
    // OK/Cancel prompt) and no save dialog.
    [Theory]
    [InlineData("textBoxEmail", "ab@example.com", "Wrong Email.")]
    [InlineData("textBoxUserCount", "-1", "The No. of users is invalid.")]
    [InlineData("textBoxUserCount", "five", "The No. of users is invalid.")]
    [InlineData("comboBoxProductType", "", "Please select any one of the Product Type.")]
    [InlineData("textBoxComputerName", "another-host", "Computer Name does not match")]
    public void WrongFieldStopsTheClickBeforeTheSaveDialog(string field, string value, string message)
    {
        using (GenerateRequest form = new GenerateRequest())
        using (Timer closer = new Timer { Interval = 100 })
        {
            // Shown so that the Visible check at the end can tell whether the click closed the
            // form.
            form.Show();
            Find<TextBox>(form, "textBoxName").Text = "Acme Ltd";
            Find<TextBox>(form, "textBoxEmail").Text = "admin@example.com";
            Find<TextBox>(form, "textBoxUserCount").Text = "5";
            Find<ComboBox>(form, "comboBoxProductType").SelectedIndex = 0;
            // The product type case clears the selection with index -1, so its empty value is
            // never used.
            if (field == "comboBoxProductType")
                Find<ComboBox>(form, field).SelectedIndex = -1;
            else
                Find<TextBox>(form, field).Text = value;

            List<string> shown = new List<string>();
            // Ticks run on the UI thread while a modal box runs its own loop, and ToList takes a
            // copy because Close changes OpenForms.
            closer.Tick += delegate
            {
                foreach (Form other in Application.OpenForms.Cast<Form>().Where(open => open != form).ToList())
                {
                    FieldInfo text = other.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    // A window without the private msgbox_text field is recorded by its type name,
                    // so it fails the StartsWith check.
                    shown.Add(text == null ? other.GetType().Name : (string)text.GetValue(other));
                    other.Close();
                }
            };
            closer.Start();
            Find<Button>(form, "buttonOK").PerformClick();
            closer.Stop();

            // Exactly one window means the message appeared once and nothing such as a save dialog
            // followed.
            Assert.Single(shown);
            Assert.StartsWith(message, shown[0]);
            Assert.True(form.Visible);
        }
    }
}
