/*
 * Shows the first programming page: a picture of either device model over ten command sections.
 * The parent programming control reads the section fields to build its section list, and sets
 * ShowingDevice to choose which picture is visible. The markup loads once, in the constructor, and
 * Connect assigns each named element to its field by id.
 */
namespace CTRLR
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Markup;

  public class ProgrammingPage1
    : UserControl,
      IComponentConnector
  {
    /// <summary>
    /// Set by connection id 1 to the page's root element, typed as this class.
    /// </summary>
    internal ProgrammingPage1 UserControl;
    internal Canvas LayoutRoot;
    internal Image w_ctrlrImage;
    internal Image w_microCtrlrImage;
    internal Saitek.ProfileControl.CommandSection w_l2;
    internal Saitek.ProfileControl.CommandSection w_l1;
    internal Saitek.ProfileControl.CommandSection w_select;
    internal Saitek.ProfileControl.CommandSection w_r1;
    internal Saitek.ProfileControl.CommandSection w_r2;
    internal Saitek.ProfileControl.CommandSection w_a;
    internal Saitek.ProfileControl.CommandSection w_x;
    internal Saitek.ProfileControl.CommandSection w_start;
    internal Saitek.ProfileControl.CommandSection w_b;
    internal Saitek.ProfileControl.CommandSection w_y;
    private bool _contentLoaded;

    /// <summary>
    /// Loading the markup here fills every field, so the parent can read the sections right after
    /// construction.
    /// </summary>
    public ProgrammingPage1()
    {
      this.InitializeComponent();
    }

    internal Programming.DeviceType ShowingDevice
    {
      set
      {
        // Both pictures are hidden first, so at most one is ever visible; a value outside the two
        // named models leaves both hidden.
        this.w_microCtrlrImage.Visibility = Visibility.Hidden;
        this.w_ctrlrImage.Visibility = Visibility.Hidden;

        switch (value)
        {
          case Programming.DeviceType.CTRLR:
            this.w_ctrlrImage.Visibility = Visibility.Visible;
            break;
          case Programming.DeviceType.MicroCTRLR:
            this.w_microCtrlrImage.Visibility = Visibility.Visible;
            break;
        }
      }
    }

    /// <summary>
    /// Loads this page's markup only once; later calls return at once because _contentLoaded is
    /// already set.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    public void InitializeComponent()
    {
      if (this._contentLoaded)
      {
        return;
      }

      this._contentLoaded = true;
      Uri resourceLocator = new Uri("/d0fe6afe_1f22_42ca_950e_1c86f18575d8;component/ctrlr/programming/programmingpage1.xaml", UriKind.Relative);
      Application.LoadComponent(this, resourceLocator);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
      // Ids 1 to 14 follow the order of named elements in the markup; ids 5 to 14 are the ten
      // command sections, and any other id only sets _contentLoaded.
      switch (connectionId)
      {
        case 1:
          this.UserControl = (ProgrammingPage1)target;
          break;
        case 2:
          this.LayoutRoot = (Canvas)target;
          break;
        case 3:
          this.w_ctrlrImage = (Image)target;
          break;
        case 4:
          this.w_microCtrlrImage = (Image)target;
          break;
        case 5:
          this.w_l2 = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 6:
          this.w_l1 = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 7:
          this.w_select = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 8:
          this.w_r1 = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 9:
          this.w_r2 = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 10:
          this.w_a = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 11:
          this.w_x = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 12:
          this.w_start = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 13:
          this.w_b = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 14:
          this.w_y = (Saitek.ProfileControl.CommandSection)target;
          break;
        default:
          this._contentLoaded = true;
          break;
      }
    }
  }
}
