// Stand-in for the host's small libraries: its data folder, the plug-in interfaces, the event
// arguments, the profile events and the UI thread helper. Called members only.
namespace Saitek
{
  using System;
  using System.IO;

  public static class Folders
  {
    public static readonly string GalraZoRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HostStandIn");
  }
}

namespace Saitek.Interfaces
{
  using System.Collections.ObjectModel;

  public interface IProfileView
  {
  }

  public interface IApplicationView
  {
  }

  public interface IProfileDevice
  {
    ReadOnlyCollection<IProfileView> Views();

    ReadOnlyCollection<IProfileView> Views(string skinId);

    IApplicationView ApplicationView(string skinId);
  }

  public interface IControllerDllContainsSeed
  {
    void InstallSeed();
  }
}

namespace Saitek.CustomArgs
{
  using System;
  using Saitek.Branding.Mainstream;

  public class NoArgs
  {
  }

  public class DeviceChangedArgs
  {
  }

  public class NewProfileDataArgs
  {
  }

  public class ControlDataChangeArgs
  {
    public ControlDataChangeArgs(object data)
    {
      this.Data = data;
    }

    public object Data { get; }
  }

  public class UpdateInformationEventArgs : EventArgs
  {
    public UpdateInformationEventArgs(PackageUpdate.PackageType packageType, bool updateAvaiable)
    {
      this.PackageType = packageType;
      this.UpdateAvaiable = updateAvaiable;
    }

    public PackageUpdate.PackageType PackageType { get; }

    public bool UpdateAvaiable { get; }
  }
}

namespace Saitek.ProfileEvents
{
  using System.Collections.Generic;
  using Saitek.CustomArgs;

  public delegate void Handler<T>(T args);

  /// <summary>
  /// Calls the registered handlers in order, on the broadcasting thread.
  /// </summary>
  public class ProfileEvent<T>
  {
    private readonly List<Handler<T>> m_handlers = new List<Handler<T>>();

    public void Register(Handler<T> handler)
    {
      this.m_handlers.Add(handler);
    }

    /// <summary>
    /// Removes an equal delegate: the same method on the same object.
    /// </summary>
    public void Unregister(Handler<T> handler)
    {
      this.m_handlers.Remove(handler);
    }

    public void Broadcast(T args)
    {
      foreach (Handler<T> handler in this.m_handlers.ToArray())
      {
        handler(args);
      }
    }
  }

  public class EventsInstance
  {
    public static EventsInstance Events { get; } = new EventsInstance();

    public ProfileEvent<NoArgs> LanguageChanged { get; } = new ProfileEvent<NoArgs>();

    public ProfileEvent<DeviceChangedArgs> DeviceChanged { get; } = new ProfileEvent<DeviceChangedArgs>();

    public ProfileEvent<NewProfileDataArgs> NewProfileData { get; } = new ProfileEvent<NewProfileDataArgs>();

    public ProfileEvent<ControlDataChangeArgs> ControlDataChange { get; } = new ProfileEvent<ControlDataChangeArgs>();

    public ProfileEvent<NoArgs> Command_ActivateProfile { get; } = new ProfileEvent<NoArgs>();
  }
}

namespace Saitek.Helpers
{
  using System;
  using System.Windows.Threading;

  /// <summary>
  /// Create it on the UI thread: MakeThreadSafe hands its calls to that thread.
  /// </summary>
  public class Threading
  {
    private readonly Dispatcher m_dispatcher = Dispatcher.CurrentDispatcher;

    public void MakeThreadSafe(Action<object[]> handler, object[] args)
    {
      this.m_dispatcher.BeginInvoke(new Action(() => handler(args)));
    }
  }
}
