/*
 * Shows the third programming page: eight command sections and a picture of either device model.
 * The parent programming control adds these eight sections last in its list and sets ShowingDevice
 * to pick the visible picture. The constructor loads the markup once, and Connect assigns the
 * named elements to fields by id.
 */
namespace CTRLR
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Markup;

  public class ProgrammingPage3 : UserControl, IComponentConnector
  {
    /// <summary>
    /// Holds the root element passed in with connection id 1.
    /// </summary>
    internal ProgrammingPage3 UserControl;
    internal Canvas LayoutRoot;
    internal Image w_ctrlrImage;
    internal Image w_microCtrlrImage;
    internal Saitek.ProfileControl.CommandSection w_n;
    internal Saitek.ProfileControl.CommandSection w_ne;
    internal Saitek.ProfileControl.CommandSection w_sw;
    internal Saitek.ProfileControl.CommandSection w_s;
    internal Saitek.ProfileControl.CommandSection w_se;
    internal Saitek.ProfileControl.CommandSection w_e;
    internal Saitek.ProfileControl.CommandSection w_w;
    internal Saitek.ProfileControl.CommandSection w_nw;
    private bool _contentLoaded;

    /// <summary>
    /// The markup load fills every field used by ShowingDevice and by the parent's section list.
    /// </summary>
    public ProgrammingPage3()
    {
      this.InitializeComponent();
    }

    internal Programming.DeviceType ShowingDevice
    {
      set
      {
        // Both pictures go hidden before the selected one is shown, so switching models never
        // leaves two visible.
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
    /// Returns at once after the first call, because _contentLoaded is set before the load.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    public void InitializeComponent()
    {
      if (this._contentLoaded)
      {
        return;
      }

      this._contentLoaded = true;
      Uri resourceLocator = new Uri("/d0fe6afe_1f22_42ca_950e_1c86f18575d8;component/ctrlr/programming/programmingpage3.xaml", UriKind.Relative);
      Application.LoadComponent(this, resourceLocator);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
      // Ids 5 to 12 are the eight command sections; this page has twelve ids, not fourteen, and
      // any other id only sets _contentLoaded.
      switch (connectionId)
      {
        case 1:
          this.UserControl = (ProgrammingPage3)target;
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
          this.w_n = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 6:
          this.w_ne = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 7:
          this.w_sw = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 8:
          this.w_s = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 9:
          this.w_se = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 10:
          this.w_e = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 11:
          this.w_w = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 12:
          this.w_nw = (Saitek.ProfileControl.CommandSection)target;
          break;
        default:
          this._contentLoaded = true;
          break;
      }
    }
  }
}
