/*
 * Shows the second programming page: ten command sections over a picture of either device model.
 * The parent programming control reads these sections when it builds its list of 28, and sets
 * ShowingDevice so the picture matches the detected model. The constructor loads the markup once,
 * and Connect stores each named element in its field by id.
 */
namespace CTRLR
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Markup;

  public class ProgrammingPage2 : UserControl, IComponentConnector
  {
    /// <summary>
    /// Holds the page's root element, assigned through connection id 1.
    /// </summary>
    internal ProgrammingPage2 UserControl;
    internal Canvas LayoutRoot;
    internal Image w_ctrlrImage;
    internal Image w_microCtrlrImage;
    internal Saitek.ProfileControl.CommandSection w_leftStickLeft;
    internal Saitek.ProfileControl.CommandSection w_leftStickUp;
    internal Saitek.ProfileControl.CommandSection w_l3;
    internal Saitek.ProfileControl.CommandSection w_leftStickRight;
    internal Saitek.ProfileControl.CommandSection w_leftStickDown;
    internal Saitek.ProfileControl.CommandSection w_rightStickLeft;
    internal Saitek.ProfileControl.CommandSection w_rightStickDown;
    internal Saitek.ProfileControl.CommandSection w_r3;
    internal Saitek.ProfileControl.CommandSection w_rightStickRight;
    internal Saitek.ProfileControl.CommandSection w_rightStickUp;
    private bool _contentLoaded;

    /// <summary>
    /// All fields are filled here by the markup load, before the parent sets ShowingDevice or reads
    /// the sections.
    /// </summary>
    public ProgrammingPage2()
    {
      this.InitializeComponent();
    }

    internal Programming.DeviceType ShowingDevice
    {
      set
      {
        // Hiding both pictures first keeps a stale picture from staying visible after the model
        // changes; a value outside CTRLR and MicroCTRLR leaves both hidden.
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
    /// The _contentLoaded flag makes this run only once per instance.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    public void InitializeComponent()
    {
      if (this._contentLoaded)
      {
        return;
      }

      this._contentLoaded = true;
      Uri resourceLocator = new Uri("/d0fe6afe_1f22_42ca_950e_1c86f18575d8;component/ctrlr/programming/programmingpage2.xaml", UriKind.Relative);
      Application.LoadComponent(this, resourceLocator);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
      // Ids 1 to 4 are the root, the layout canvas and the two pictures; ids 5 to 14 are the ten
      // command sections. Any other id stores nothing and only sets _contentLoaded.
      switch (connectionId)
      {
        case 1:
          this.UserControl = (ProgrammingPage2)target;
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
          this.w_leftStickLeft = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 6:
          this.w_leftStickUp = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 7:
          this.w_l3 = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 8:
          this.w_leftStickRight = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 9:
          this.w_leftStickDown = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 10:
          this.w_rightStickLeft = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 11:
          this.w_rightStickDown = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 12:
          this.w_r3 = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 13:
          this.w_rightStickRight = (Saitek.ProfileControl.CommandSection)target;
          break;
        case 14:
          this.w_rightStickUp = (Saitek.ProfileControl.CommandSection)target;
          break;
        default:
          this._contentLoaded = true;
          break;
      }
    }
  }
}
