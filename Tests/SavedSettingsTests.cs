/*
 * Starts the window after seeding saved settings, then checks that the saved time zone, units and
 * language are the ones shown. xUnit builds a new instance for each test, so each constructor
 * seeds its values before that test runs.
 */
using System.Windows.Forms;
using Xunit;

/// <summary>A start after a run that saved other settings.</summary>
public class SavedSettingsTests
{
    public SavedSettingsTests()
    {
        // These values differ from the defaults, so a match proves the saved values were read.
        App.Seed("timezone", "+2h00");
        App.Seed("altitude", "Feet");
        App.Seed("distance", "Meters");
    }

    [Fact]
    public void SavedTimeZoneAndUnitsAreSelected()
    {
        App.Ui(() =>
        {
            Assert.Equal("+2h00", App.Get<ComboBox>("timezonecomboBox").SelectedItem);
            Assert.Equal("Feet", App.Get<ComboBox>("altitudecomboBox").SelectedItem);
            Assert.Equal("Meters", App.Get<ComboBox>("distancecomboBox").SelectedItem);
        });
    }
}

/// <summary>A start after a run in French.</summary>
public class FrenchStartTests
{
    public FrenchStartTests()
    {
        App.Seed("language", "Francais");
    }

    [Fact]
    public void WindowComesUpInFrench()
    {
        App.Ui(() =>
        {
            Assert.Equal("Données GPS", App.Get<TabControl>("tabControl").TabPages[1].Text);
            Assert.Equal("Déconnecté", App.Get<Label>("labelUSB_connectivity").Text);
            Assert.Equal("0 degré", App.Get<ComboBox>("comboBoxMagVar").Text);
        });
    }
}
