// Stand-in for the host profile-editor program: it loads the plug-in as the host does, shows its
// view in a window, and lets the user plug a stand-in device in and out and change the language.
// Arguments, each optional: [skin id] [link name] [alias] [battery level] [driver version]
// [package list url]. With none: the full-size model, and a device of that alias at 80 %.
namespace HostStandIn
{
  using System;
  using System.Globalization;
  using System.Threading;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using System.Windows.Threading;
  using Saitek.Branding.Mainstream;
  using Saitek.CustomArgs;
  using Saitek.DeviceSeeds;
  using Saitek.ProfileEvents;

  public static class Program
  {
    [STAThread]
    public static void Main(string[] args)
    {
      string Argument(int index, string fallback) => args.Length > index ? args[index] : fallback;
      string skinId = Argument(0, Guid.Empty.ToString());
      PluggedSeed device = new PluggedSeed(Argument(1, "CTRLR-1"), new Guid(Argument(2, skinId)), byte.Parse(Argument(3, "80")), new Version(Argument(4, "1.0.0.0")));
      PackageUpdate.PackageListUrl = Argument(5, null);

      CTRLR.Controller controller = new CTRLR.Controller();
      controller.InstallSeed();
      UIElement view = (UIElement)controller.ApplicationView(skinId);

      ToggleButton plug = new ToggleButton { Content = "Device plugged in" };
      void DeviceChanged(object sender, EventArgs e)
      {
        Seeds.Instance.PluggedInSeed = plug.IsChecked == true ? device : null;
        EventsInstance.Events.DeviceChanged.Broadcast(new DeviceChangedArgs());
      }

      plug.Click += DeviceChanged;
      ComboBox language = new ComboBox { ItemsSource = new[] { "en", "de" }, SelectedIndex = 0 };
      language.SelectionChanged += (sender, e) =>
      {
        Thread.CurrentThread.CurrentUICulture = new CultureInfo((string)language.SelectedItem);
        EventsInstance.Events.LanguageChanged.Broadcast(new NoArgs());
      };

      StackPanel bar = new StackPanel { Orientation = Orientation.Horizontal, Children = { plug, language } };
      DockPanel.SetDock(bar, Dock.Top);
      DockPanel root = new DockPanel { Children = { bar, view } };
      Window window = new Window { Title = "Host stand-in", Content = root, Width = 800, Height = 600 };

      // As the host does once the view is shown, it tells the plug-in which device it found.
      window.ContentRendered += DeviceChanged;

      // The view is unloaded, and so uninitialized, only when it leaves a window that still runs.
      window.Closing += (sender, e) =>
      {
        root.Children.Remove(view);
        window.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
      };
      new Application().Run(window);
    }
  }
}
