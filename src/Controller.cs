/*
 * Builds the device's four-tab application view (programming, settings, support, update) and keeps
 * every tab in step with the plugged-in device and the current language. ApplicationView must run
 * first, because it creates the tab contents that all later handlers use. When the view
 * initializes, the controller subscribes to language and device change events, initializes each
 * part and checks for updates; uninitializing reverses this. A device change goes through
 * UpdateDevice, which passes the new device (or null) to settings and both programming objects,
 * then checks for updates again. Each update result switches the update tab between visible and
 * collapsed.
 */
namespace CTRLR
{
  using System;
  using System.Collections.ObjectModel;
  using System.Globalization;
  using System.IO;
  using System.Reflection;
  using System.Windows.Controls;
  using System.Windows.Threading;
  using Pr0fileEditorForms;
  using Saitek.Branding.Mainstream;
  using Saitek.CustomArgs;
  using Saitek.DeviceSeeds;
  using Saitek.Devices;
  using Saitek.Interfaces;
  using Saitek.ProfileEvents;

  public class Controller : IProfileDevice, IControllerDllContainsSeed
  {
    /// <summary>
    /// ApplicationView creates this folder if needed, then makes it the profile root.
    /// </summary>
    private static readonly string ControllerProfileDirectory = Saitek.Folders.GalraZoRoot + "\\C.T.R.L.R";
    private static readonly string ProfileLinksFilename = Controller.ControllerProfileDirectory + "\\ProgramLinks.xml";
    /// <summary>
    /// Both update checks use this address; they differ only in the version and package type they
    /// pass.
    /// </summary>
    private static readonly string PackageUpdateUrl = "http://www.vendor.example/downloads/updates/Packages.txt";
    /// <summary>
    /// Null while no device is open; only UpdateDevice replaces or clears it.
    /// </summary>
    private TorontoDevice m_device;
    private TabItem m_programmingTab;
    private TabItem m_settingsTab;
    private TabItem m_supportTab;
    private TabItem m_updateTab;
    private Saitek.Branding.Mainstream.Programming m_programming;
    private CTRLR.Programming m_ctrlrProgramming;
    private Settings m_settings;
    private Support m_support;
    private PackageUpdate m_update;
    /// <summary>
    /// Each update result reports one package type, so both flags are kept and the update tab shows
    /// while either is true.
    /// </summary>
    private bool m_driverUpdateFound;
    private bool m_softwareUpdateFound;

    public void InstallSeed()
    {
      // Adds the seed embedded in this assembly's resources to the shared seed registry.
      Seeds.Instance.AddSeed(CTRLR.Properties.Resources.CTRLR_Seed);
    }

    public ReadOnlyCollection<IProfileView> Views()
    {
      return null;
    }

    public ReadOnlyCollection<IProfileView> Views(string skinId)
    {
      return null;
    }

    public IApplicationView ApplicationView(string skinId)
    {
      // The folder must exist before it is set as the profile root below.
      this.CheckAndCreateControlerProfileDirectory();
      Mainstream branding = new Mainstream();
      // These handlers run only when the branding view initializes, so they can rely on every
      // field assigned further down.
      branding.ViewInitialized += new EventHandler(this.Event_ViewInitialized);
      branding.ViewUninitialized += new EventHandler(this.Event_ViewUninitialized);
      // The page indexes 0 to 3 set the tab order: programming, settings, support, update.
      this.m_programmingTab = branding.AddPage(0);
      this.m_programming = new Saitek.Branding.Mainstream.Programming();
      this.m_programming.SetTheProfileRootDirectory(Controller.ControllerProfileDirectory);
      this.m_ctrlrProgramming = new CTRLR.Programming();
      // The section and the generic programming page refer to each other: the page hosts the
      // section, and the section's Apply and Reset buttons call back into the page.
      this.m_ctrlrProgramming.ProgrammingParent = this.m_programming;
      this.m_ctrlrProgramming.BrandingParent = branding;
      // The skin id is parsed as a Guid, so a string that is not a valid GUID throws here and the
      // view is never returned.
      this.m_ctrlrProgramming.ShowingDevice = this.DetectDeviceType(skinId);
      this.m_programming.DeviceProgrammingSection = this.m_ctrlrProgramming;
      this.m_programming.DefaultProfile = CTRLR.Properties.Resources.CTRLR_Default;
      this.m_programming.ProfileLinksFilename = Controller.ProfileLinksFilename;
      this.m_programmingTab.Content = this.m_programming;
      this.m_settingsTab = branding.AddPage(1);
      this.m_settings = new Settings();
      this.m_settings.ProgrammingReference = this.m_programming;
      this.m_settingsTab.Content = this.m_settings;
      this.m_supportTab = branding.AddPage(2);
      this.m_support = new Support();
      this.m_supportTab.Content = this.m_support;
      this.m_updateTab = branding.AddPage(3);
      this.m_update = new PackageUpdate();
      this.m_updateTab.Content = this.m_update;
      // Stays collapsed until Event_UpdateInformation reports an available update.
      this.m_updateTab.Visibility = System.Windows.Visibility.Collapsed;
      this.m_update.UpdateInformation += new EventHandler<UpdateInformationEventArgs>(this.Event_UpdateInformation);
      // This must come after all four tabs and their contents exist, because it sets text on each
      // of them.
      this.ApplyLocalizationStrings();
      return branding;
    }

    private CTRLR.Programming.DeviceType DetectDeviceType(string alias)
    {
      return this.DetectDeviceType(new Guid(alias));
    }

    private CTRLR.Programming.DeviceType DetectDeviceType(Guid alias)
    {
      // Only the two GUIDs below select MicroCTRLR; every other alias, including unknown ones,
      // falls back to CTRLR.
      CTRLR.Programming.DeviceType deviceType = CTRLR.Programming.DeviceType.CTRLR;
      if (alias == new Guid("E01E6DA4-FC93-4a69-AFC7-35DD00C3018D") || alias == new Guid("D458D8C9-4B34-4e58-89AC-3CDE25405C47"))
      {
        deviceType = CTRLR.Programming.DeviceType.MicroCTRLR;
      }

      return deviceType;
    }

    private void ApplyLocalizationStrings()
    {
      // ToUpper with no culture argument uses the current culture, so headers follow the active
      // language's casing rules.
      this.m_programmingTab.Header = Localize.Programming.ToUpper();
      this.m_settingsTab.Header = Localize.Settings.ToUpper();
      this.m_supportTab.Header = Localize.Support.ToUpper();
      this.m_updateTab.Header = Localize.Update.ToUpper();
      this.m_ctrlrProgramming.ApplyLocalizationStrings();
      this.m_settings.ApplyLocalizationStrings();
      this.m_support.ApplyLocalizationStrings();
      this.m_update.ApplyLocalizationStrings();
    }

    private void CheckAndCreateControlerProfileDirectory()
    {
      if (!Directory.Exists(Controller.ControllerProfileDirectory))
      {
        Directory.CreateDirectory(Controller.ControllerProfileDirectory);
      }
    }

    private void CheckForUpdates()
    {
      // The software check compares against the version of the assembly that calls this method.
      Version version = Assembly.GetCallingAssembly().GetName().Version;
      this.m_update.CheckForUpdatedPackage(Controller.PackageUpdateUrl, 1848, 21094, version, PackageUpdate.PackageType.Software);
      if (this.m_device != null)
      {
        VersionInfo driverVersion = TorontoDevice.GetDriverVersion(m_device.LinkName);
        // The driver version is parsed from its string form, so that form must be one Version
        // accepts, such as two to four dot-separated numbers.
        version = new Version(driverVersion.ToString());
      }
      else
      {
        // With no device open, the driver check reports 0.0.0.0.
        version = new Version(0, 0, 0, 0);
      }

      this.m_update.CheckForUpdatedPackage(Controller.PackageUpdateUrl, 1848, 21094, version, PackageUpdate.PackageType.Driver);
    }

    /// <summary>
    /// deviceChanged records that the device was opened, replaced, lost, or failed to open. Only
    /// then are the other parts told and updates checked again. If nothing is plugged in, it is
    /// set every time, even when there was no device before.
    /// </summary>
    private void UpdateDevice()
    {
      bool deviceChanged = false;
      if (Seeds.Instance.CurSeedPluggedIn)
      {
        try
        {
          if (this.m_device == null)
          {
            // First open. A constructor failure lands in the catch below.
            this.m_device = new TorontoDevice(Seeds.Instance.PluggedInSeed.LinkName);
            deviceChanged = true;
          }
          else
          {
            // The names are compared case-insensitively, so a name that differs only in case keeps
            // the open device and reports no change.
            if (string.Compare(this.m_device.LinkName, Seeds.Instance.PluggedInSeed.LinkName, true, CultureInfo.InvariantCulture) != 0)
            {
              // The old device is closed before its replacement opens.
              this.m_device.Close();
              this.m_device = new TorontoDevice(Seeds.Instance.PluggedInSeed.LinkName);
              deviceChanged = true;
            }
          }
        }
        catch
        {
          // Any failure while closing or opening drops the reference and still counts as a change,
          // so the parts learn that there is no device.
          this.m_device = null;
          deviceChanged = true;
        }
      }
      else
      {
        if (this.m_device != null)
        {
          this.m_device.Close();
        }

        this.m_device = null;
        deviceChanged = true;
      }

      if (deviceChanged)
      {
        // All three parts get the same reference, possibly null; the programming section also
        // enables or disables its Apply button from it.
        this.m_settings.Device = this.m_device;
        this.m_ctrlrProgramming.Device = this.m_device;
        this.m_programming.Device = this.m_device;
        this.CheckForUpdates();
        if (this.m_device != null)
        {
          // The pictures follow the opened device's alias; when no device is open, the previous
          // picture stays.
          this.m_ctrlrProgramming.ShowingDevice = this.DetectDeviceType(this.m_device.Alias);
        }
      }
    }

    private void Event_ViewInitialized(object sender, EventArgs e)
    {
      // These subscriptions last only while the view is alive; Event_ViewUninitialized removes
      // both.
      EventsInstance.Events.LanguageChanged.Register(new Handler<NoArgs>(this.Event_LanguagedChanged));
      EventsInstance.Events.DeviceChanged.Register(new Handler<DeviceChangedArgs>(this.Event_DeviceChanged));
      // The programming section's Initialize needs BrandingParent, which ApplicationView has
      // already set.
      this.m_programming.Initialize();
      this.m_ctrlrProgramming.Initialize();
      this.m_settings.Initialize();
      this.m_update.Initialize();
      // If no device change has been handled yet, m_device is null and the driver check uses
      // 0.0.0.0.
      this.CheckForUpdates();
    }

    private void Event_ViewUninitialized(object sender, EventArgs e)
    {
      EventsInstance.Events.LanguageChanged.Unregister(new Handler<NoArgs>(this.Event_LanguagedChanged));
      EventsInstance.Events.DeviceChanged.Unregister(new Handler<DeviceChangedArgs>(this.Event_DeviceChanged));
      this.m_programming.Uninitialize();
      this.m_ctrlrProgramming.Uninitialize();
      this.m_settings.Uninitialize();
      this.m_update.Uninitialize();
    }

    private void Event_LanguagedChanged(NoArgs args)
    {
      this.ApplyLocalizationStrings();
    }

    private void Event_DeviceChanged(DeviceChangedArgs args)
    {
      this.UpdateDevice();
    }

    private void Event_UpdateInformation(object sender, UpdateInformationEventArgs e)
    {
      // Only the flag for the reported type changes. For example, after a software result of true
      // and a driver result of false, the tab stays visible.
      switch (e.PackageType)
      {
        case PackageUpdate.PackageType.Driver:
          this.m_driverUpdateFound = e.UpdateAvaiable;
          break;
        case PackageUpdate.PackageType.Software:
          this.m_softwareUpdateFound = e.UpdateAvaiable;
          break;
      }

      if (this.m_driverUpdateFound || this.m_softwareUpdateFound)
      {
        this.m_updateTab.Visibility = System.Windows.Visibility.Visible;
      }
      else
      {
        this.m_updateTab.Visibility = System.Windows.Visibility.Collapsed;

      }
    }
  }
}
