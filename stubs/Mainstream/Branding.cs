// Stand-in for the host's Saitek.Branding.Mainstream library: the tabbed view that the plug-in
// fills, the host's programming section, and the plain controls that the plug-in's pages place.
// Called members only.
namespace Saitek.Branding.Mainstream
{
  using System;
  using System.IO;
  using System.Linq;
  using System.Net;
  using System.Windows;
  using System.Windows.Controls;
  using System.Xml.Linq;
  using Pr0fileEditorForms;
  using SaiNode.Schema.SD;
  using Saitek.CustomArgs;
  using Saitek.Devices;
  using Saitek.Interfaces;
  using Saitek.ProfileControl;
  using Saitek.ProfileEvents;

  public class Mainstream : UserControl, IApplicationView
  {
    private readonly TabControl m_tabs = new TabControl();

    public Mainstream()
    {
      this.Content = this.m_tabs;
      this.Loaded += (sender, e) => this.ViewInitialized?.Invoke(this, e);
      this.Unloaded += (sender, e) => this.ViewUninitialized?.Invoke(this, e);
    }

    public event EventHandler ViewInitialized;

    public event EventHandler ViewUninitialized;

    public TabItem AddPage(int index)
    {
      TabItem page = new TabItem();
      this.m_tabs.Items.Insert(index, page);
      return page;
    }

    /// <summary>
    /// The host binds these sections to the profile's commands; the stand-in has no command editor.
    /// </summary>
    public void SetupCommandSection(CommandSection[] sections)
    {
    }
  }

  /// <summary>
  /// The host's programming section: it loads the default profile and writes the current one under
  /// the profile root directory when applied or activated.
  /// </summary>
  public class Programming : UserControl
  {
    private string m_rootDirectory;

    public UIElement DeviceProgrammingSection
    {
      set { this.Content = value; }
    }

    public string ProfileLinksFilename { get; set; }

    public string DefaultProfile { get; set; }

    /// <summary>
    /// The stand-in device keeps nothing, so Apply only writes the profile.
    /// </summary>
    public TorontoDevice Device { get; set; }

    public object SelectedProfileItem { get; private set; }

    public void SetTheProfileRootDirectory(string directory)
    {
      this.m_rootDirectory = directory;
    }

    /// <summary>
    /// NewProfileData goes out once the view has initialized every section, after this call.
    /// </summary>
    public void Initialize()
    {
      this.LoadDefaultProfile();
      EventsInstance.Events.Command_ActivateProfile.Register(this.Event_ActivateProfile);
      this.Dispatcher.BeginInvoke(new Action(() => EventsInstance.Events.NewProfileData.Broadcast(new NewProfileDataArgs())));
    }

    public void Uninitialize()
    {
      EventsInstance.Events.Command_ActivateProfile.Unregister(this.Event_ActivateProfile);
    }

    public void Apply()
    {
      ProfileParts.Instance.Profile.Xml.Save(Path.Combine(this.m_rootDirectory, "Profile.xml"));
    }

    public void Reset()
    {
      this.LoadDefaultProfile();
      EventsInstance.Events.NewProfileData.Broadcast(new NewProfileDataArgs());
    }

    private void LoadDefaultProfile()
    {
      ProfileParts.Instance.Profile = (PersistScript)Node.Load(XElement.Parse(this.DefaultProfile));
      this.SelectedProfileItem = ProfileParts.Instance.Profile;
    }

    private void Event_ActivateProfile(NoArgs args)
    {
      this.Apply();
    }
  }

  public class Support : UserControl
  {
    public void ApplyLocalizationStrings()
    {
      this.Content = Localize.Support;
    }
  }

  /// <summary>
  /// Reads a package list, one "type vid pid version" line a package, and reports whether it names
  /// a newer version.
  /// </summary>
  public class PackageUpdate : UserControl
  {
    private bool m_initialized;

    public enum PackageType
    {
      Software,
      Driver,
    }

    public event EventHandler<UpdateInformationEventArgs> UpdateInformation;

    /// <summary>
    /// Where the host stand-in program points the package list, in place of the plug-in's url.
    /// </summary>
    public static string PackageListUrl { get; set; }

    public void Initialize()
    {
      this.m_initialized = true;
    }

    public void Uninitialize()
    {
      this.m_initialized = false;
    }

    public void ApplyLocalizationStrings()
    {
      this.Content = Localize.Update;
    }

    /// <summary>
    /// Reports on the UI thread once the list is read; a list that can't be read finds no update.
    /// </summary>
    public void CheckForUpdatedPackage(string url, int vid, int pid, Version version, PackageType type)
    {
      WebClient client = new WebClient();
      client.DownloadStringCompleted += (sender, e) =>
      {
        bool found = e.Error == null && e.Result.Split('\n').Select(line => line.Trim().Split(' ')).Any(package =>
          package.Length == 4 && package[0] == type.ToString() && package[1] == vid.ToString() && package[2] == pid.ToString()
          && Version.TryParse(package[3], out Version listed) && listed > version);
        if (this.m_initialized)
        {
          this.UpdateInformation?.Invoke(this, new UpdateInformationEventArgs(type, found));
        }
      };
      client.DownloadStringAsync(new Uri(PackageListUrl ?? url));
    }
  }

  public class BatteryWithTime : UserControl
  {
    private readonly ProgressBar m_gauge = new ProgressBar { Height = 16 };

    public BatteryWithTime()
    {
      this.Content = this.m_gauge;
    }

    public uint Percentage
    {
      set { this.m_gauge.Value = value; }
    }

    /// <summary>
    /// The gauge has no text of its own.
    /// </summary>
    public void ApplyLocalizationStrings()
    {
    }
  }

  /// <summary>
  /// A control whose events follow the user's changes only, never the values that code sets.
  /// </summary>
  public abstract class UserChangedControl : UserControl
  {
    private bool m_settingValues;

    protected void RaiseIfUserChanged(EventHandler handler)
    {
      if (!this.m_settingValues)
      {
        handler?.Invoke(this, EventArgs.Empty);
      }
    }

    protected void SetByCode(Action set)
    {
      this.m_settingValues = true;
      set();
      this.m_settingValues = false;
    }
  }

  /// <summary>
  /// Two sliders. MouseXValueUpdated and MouseYValueUpdated follow the user's moves only.
  /// </summary>
  public class MouseAxesSensitivity : UserChangedControl
  {
    private readonly Slider m_x = new Slider();
    private readonly Slider m_y = new Slider();

    public MouseAxesSensitivity()
    {
      this.Content = new StackPanel { Children = { this.m_x, this.m_y } };
      this.m_x.ValueChanged += (sender, e) => this.RaiseIfUserChanged(this.MouseXValueUpdated);
      this.m_y.ValueChanged += (sender, e) => this.RaiseIfUserChanged(this.MouseYValueUpdated);
    }

    public event EventHandler MouseXValueUpdated;

    public event EventHandler MouseYValueUpdated;

    public double XAxisValue
    {
      get { return this.m_x.Value; }
      set { this.SetByCode(() => this.m_x.Value = value); }
    }

    public double XAxisMinimum
    {
      set { this.SetByCode(() => this.m_x.Minimum = value); }
    }

    public double XAxisMaximum
    {
      set { this.SetByCode(() => this.m_x.Maximum = value); }
    }

    public bool DisableXAxis
    {
      set { this.m_x.IsEnabled = !value; }
    }

    public double YAxisValue
    {
      get { return this.m_y.Value; }
      set { this.SetByCode(() => this.m_y.Value = value); }
    }

    public double YAxisMinimum
    {
      set { this.SetByCode(() => this.m_y.Minimum = value); }
    }

    public double YAxisMaximum
    {
      set { this.SetByCode(() => this.m_y.Maximum = value); }
    }

    public bool DisableYAxis
    {
      set { this.m_y.IsEnabled = !value; }
    }

    /// <summary>
    /// The sliders have no text of their own.
    /// </summary>
    public void ApplyLocalizationStrings()
    {
    }
  }

  /// <summary>
  /// Two lists of (id, text) items. XAxisAssignmentChanged and YAxisAssignmentChanged follow the
  /// user's picks only.
  /// </summary>
  public class MouseAxisAssignment : UserChangedControl
  {
    private readonly ComboBox m_x = new ComboBox();
    private readonly ComboBox m_y = new ComboBox();

    public MouseAxisAssignment()
    {
      this.Content = new StackPanel { Children = { this.m_x, this.m_y } };
      this.m_x.SelectionChanged += (sender, e) => this.RaiseIfUserChanged(this.XAxisAssignmentChanged);
      this.m_y.SelectionChanged += (sender, e) => this.RaiseIfUserChanged(this.YAxisAssignmentChanged);
    }

    public event EventHandler XAxisAssignmentChanged;

    public event EventHandler YAxisAssignmentChanged;

    public uint SelectedXAxisId
    {
      get { return SelectedId(this.m_x); }
      set { this.Select(this.m_x, value); }
    }

    public uint SelectedYAxisId
    {
      get { return SelectedId(this.m_y); }
      set { this.Select(this.m_y, value); }
    }

    public void AddXAxisItem(uint id, string text)
    {
      this.m_x.Items.Add(new ComboBoxItem { Tag = id, Content = text });
    }

    public void AddYAxisItem(uint id, string text)
    {
      this.m_y.Items.Add(new ComboBoxItem { Tag = id, Content = text });
    }

    /// <summary>
    /// An id not in the list changes nothing.
    /// </summary>
    public void UpdateXAxisItem(uint id, string text)
    {
      Update(this.m_x, id, text);
    }

    public void UpdateYAxisItem(uint id, string text)
    {
      Update(this.m_y, id, text);
    }

    public void Clear()
    {
      this.SetByCode(() =>
      {
        this.m_x.Items.Clear();
        this.m_y.Items.Clear();
      });
    }

    /// <summary>
    /// The items have no fixed text.
    /// </summary>
    public void ApplyLocalizationStrings()
    {
    }

    private static ComboBoxItem Find(ComboBox list, uint id)
    {
      return list.Items.Cast<ComboBoxItem>().FirstOrDefault(item => (uint)item.Tag == id);
    }

    private static uint SelectedId(ComboBox list)
    {
      return (list.SelectedItem as ComboBoxItem)?.Tag as uint? ?? 0;
    }

    private static void Update(ComboBox list, uint id, string text)
    {
      ComboBoxItem item = Find(list, id);
      if (item != null)
      {
        item.Content = text;
      }
    }

    private void Select(ComboBox list, uint id)
    {
      this.SetByCode(() => list.SelectedItem = Find(list, id));
    }
  }
}
