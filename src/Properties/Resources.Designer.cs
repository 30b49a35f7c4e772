namespace CTRLR.Properties
{
  using System.Resources;

  /// <summary>
  /// The plug-in's data in Resources.resx: the seed and the default profile.
  /// </summary>
  internal static class Resources
  {
    private static readonly ResourceManager ResourceManager = new ResourceManager("CTRLR.Properties.Resources", typeof(Resources).Assembly);

    internal static string CTRLR_Seed => Resources.ResourceManager.GetString("CTRLR_Seed");

    internal static string CTRLR_Default => Resources.ResourceManager.GetString("CTRLR_Default");
  }
}
