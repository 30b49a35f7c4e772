// Stand-in for the host's Saitek.DeviceSeeds library: the seed that the plug-in installs, and which
// device of it is plugged in, as the host stand-in program sets it. Called members only.
namespace Saitek.DeviceSeeds
{
  using System;
  using System.Xml.Linq;
  using SaiNode.Schema.SD;

  public class Seeds
  {
    public static Seeds Instance { get; } = new Seeds();

    public Seed CurSeed { get; private set; }

    /// <summary>
    /// The plugged-in device of the current seed, or null; set by the host stand-in program.
    /// </summary>
    public PluggedSeed PluggedInSeed { get; set; }

    public bool CurSeedPluggedIn => this.PluggedInSeed != null;

    public void AddSeed(string seed)
    {
      this.CurSeed = new Seed(Node.Load(XElement.Parse(seed)));
    }
  }

  public class Seed
  {
    internal Seed(Node controller)
    {
      this.Controller = controller;
    }

    public Node Controller { get; }
  }

  /// <summary>
  /// A stand-in device: what it answers to the plug-in. It keeps nothing that it is sent.
  /// </summary>
  public class PluggedSeed
  {
    public PluggedSeed(string linkName, Guid alias, byte batteryLevel, Version driverVersion)
    {
      this.LinkName = linkName;
      this.Alias = alias;
      this.BatteryLevel = batteryLevel;
      this.DriverVersion = driverVersion;
    }

    public string LinkName { get; }

    internal Guid Alias { get; }

    internal byte BatteryLevel { get; }

    internal Version DriverVersion { get; }
  }
}
