// Stand-in for the host's Saitek.Devices library: no USB or HID. It opens the stand-in device that
// the host stand-in program plugged in (Seeds.Instance.PluggedInSeed), and that device's HID
// interface answers a battery request with its battery level. Called members only.
namespace Saitek.Devices
{
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.IO;
  using System.Threading;
  using Saitek.DeviceSeeds;

  public class Device
  {
    internal const string HidInterface = "#hid";

    /// <summary>
    /// Opens the plugged-in device, or its HID interface; throws when nothing is plugged in under
    /// that link name.
    /// </summary>
    internal Device(string linkName, bool hidInterface)
    {
      PluggedSeed plugged = Seeds.Instance.PluggedInSeed;
      if (plugged == null || !string.Equals(linkName, plugged.LinkName + (hidInterface ? HidInterface : string.Empty), StringComparison.OrdinalIgnoreCase))
      {
        throw new IOException("No device is plugged in at " + linkName);
      }

      this.Plugged = plugged;
      this.LinkName = linkName;
    }

    public int Vid => 0x0738;

    public int Pid => 0x5266;

    public int PortNo => 1;

    public string LinkName { get; }

    internal PluggedSeed Plugged { get; }
  }

  public class TorontoDevice : Device
  {
    public TorontoDevice(string linkName)
      : base(linkName, false)
    {
    }

    public Guid Alias => this.Plugged.Alias;

    public static VersionInfo GetDriverVersion(string linkName)
    {
      return new VersionInfo(new TorontoDevice(linkName).Plugged.DriverVersion);
    }

    /// <summary>
    /// The stand-in holds nothing open.
    /// </summary>
    public void Close()
    {
    }
  }

  public class VersionInfo
  {
    private readonly Version m_version;

    internal VersionInfo(Version version)
    {
      this.m_version = version;
    }

    public override string ToString()
    {
      return this.m_version.ToString();
    }
  }

  public class DeviceList
  {
    private readonly Guid m_interfaceGuid;

    public DeviceList(Guid interfaceGuid)
    {
      this.m_interfaceGuid = interfaceGuid;
    }

    public List<Device> Devices { get; } = new List<Device>();

    /// <summary>
    /// Lists the HID interface of the plugged-in device, the only interface the stand-in has.
    /// </summary>
    public void EnumerateExistingDevices()
    {
      this.Devices.Clear();
      PluggedSeed plugged = Seeds.Instance.PluggedInSeed;
      if (plugged != null && this.m_interfaceGuid == HidDevice.InterfaceGuid)
      {
        this.Devices.Add(new Device(plugged.LinkName + Device.HidInterface, true));
      }
    }
  }

  public class HidCapabilities
  {
    public int OutputReportByteLength => 10;
  }

  public class HidDevice : Device, IDisposable
  {
    public static readonly Guid InterfaceGuid = new Guid("4D1E55B2-F16F-11CF-88CB-001111000030");

    public HidDevice(string linkName)
      : base(linkName, true)
    {
    }

    public HidCapabilities Capabilities { get; } = new HidCapabilities();

    /// <summary>
    /// Answers a battery request, FF F1 03, with F2 F1 03 and the battery level, to the readers
    /// open on this interface.
    /// </summary>
    public void SetReport(byte[] report)
    {
      if (report[0] == 0xff && report[1] == 0xf1 && report[2] == 0x03)
      {
        byte[] answer = new byte[report.Length];
        answer[0] = 0xf2;
        answer[1] = 0xf1;
        answer[2] = 0x03;
        answer[3] = this.Plugged.BatteryLevel;
        HidDeviceReader.Deliver(this.LinkName, answer);
      }
    }

    public void Dispose()
    {
    }
  }

  public class HidDataEventArgs : EventArgs
  {
    public HidDataEventArgs(byte[] data)
    {
      this.Data = data;
    }

    public byte[] Data { get; }
  }

  /// <summary>
  /// Raises HidDataReceived on its own read thread for each report the interface sends.
  /// </summary>
  public class HidDeviceReader : IDisposable
  {
    private static readonly List<HidDeviceReader> OpenReaders = new List<HidDeviceReader>();
    private readonly BlockingCollection<byte[]> m_reports = new BlockingCollection<byte[]>();
    private readonly string m_linkName;

    public HidDeviceReader(string linkName)
    {
      this.m_linkName = linkName;
      lock (OpenReaders)
      {
        OpenReaders.Add(this);
      }
    }

    public event EventHandler<HidDataEventArgs> HidDataReceived;

    public void StartReadThread()
    {
      new Thread(this.Read) { IsBackground = true }.Start();
    }

    public void StopReadThread()
    {
      lock (OpenReaders)
      {
        OpenReaders.Remove(this);
        this.m_reports.CompleteAdding();
      }
    }

    public void Dispose()
    {
      this.StopReadThread();
    }

    internal static void Deliver(string linkName, byte[] report)
    {
      lock (OpenReaders)
      {
        foreach (HidDeviceReader reader in OpenReaders)
        {
          if (string.Equals(reader.m_linkName, linkName, StringComparison.OrdinalIgnoreCase))
          {
            reader.m_reports.Add(report);
          }
        }
      }
    }

    private void Read()
    {
      foreach (byte[] report in this.m_reports.GetConsumingEnumerable())
      {
        this.HidDataReceived?.Invoke(this, new HidDataEventArgs(report));
      }
    }
  }
}
